/*
 * Body carrying one string value, used by both the set and the overwrite property calls.
 */
namespace ValdaRix.AppMan.Models
{
	internal class SetPropertyValueModel
	{
		public string value;

		public SetPropertyValueModel(string value)
		{
			this.value = value;
		}
	}
}
