// Stand-in for the CommonUtilsUnity library: the game imports its namespace and uses nothing from it.
namespace CommonUtilsUnity
{
	// This empty type only lets `using CommonUtilsUnity;` compile.
	internal static class CommonUtilsUnityPlaceholder
	{
	}
}
