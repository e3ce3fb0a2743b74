namespace ValdaRix.FSM
{
	// Nothing from this namespace is used; this empty type only lets `using ValdaRix.FSM;` compile.
	internal static class FsmPlaceholder
	{
	}
}
