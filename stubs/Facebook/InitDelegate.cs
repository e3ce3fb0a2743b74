// Stand-in for the Facebook SDK 6.x: the callback of FB.Init.
public delegate void InitDelegate();
