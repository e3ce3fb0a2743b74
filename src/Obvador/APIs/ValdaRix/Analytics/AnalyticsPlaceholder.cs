namespace Obvador.APIs.ValdaRix.Analytics
{
	// Nothing from this namespace is used; this empty type only lets `using Obvador.APIs.ValdaRix.Analytics;` compile.
	internal static class AnalyticsPlaceholder
	{
	}
}
