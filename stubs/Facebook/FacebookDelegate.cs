// Stand-in for the Facebook SDK 6.x: the callback of a Facebook call, with its result.
public delegate void FacebookDelegate(FBResult result);
