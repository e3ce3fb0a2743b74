// Stand-in for the Facebook SDK: the 7.x namespace Facebook.Unity, which the game imports and does not use.
namespace Facebook.Unity
{
}
