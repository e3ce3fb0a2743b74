namespace ValdaRix.AppMan.Enums
{
	/// <summary>
	/// Purchase currency; AppManAPI sends the member's name.
	/// </summary>
	public enum ECurrency
	{
		USD
	}
}
