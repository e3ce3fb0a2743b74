namespace ValdaRix.Databinding
{
	// Nothing from this namespace is used; this empty type only lets `using ValdaRix.Databinding;` compile.
	internal static class DatabindingPlaceholder
	{
	}
}
