namespace Obvador.DataStructures
{
	// Nothing from this namespace is used; this empty type only lets `using Obvador.DataStructures;` compile.
	internal static class DataStructuresPlaceholder
	{
	}
}
