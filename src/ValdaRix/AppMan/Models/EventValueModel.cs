/*
 * Body for a single event report, holding its value as a string.
 */
namespace ValdaRix.AppMan.Models
{
	internal class EventValueModel
	{
		public string value;

		public EventValueModel(string value)
		{
			this.value = value;
		}
	}
}
