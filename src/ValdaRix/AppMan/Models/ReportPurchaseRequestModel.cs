/*
 * Body for a purchase report; all three fields stay strings, copied from the constructor.
 */
namespace ValdaRix.AppMan.Models
{
	internal class ReportPurchaseRequestModel
	{
		public string sku;
		public string price;
		public string currency;

		public ReportPurchaseRequestModel(string sku, string price, string currency)
		{
			this.sku = sku;
			this.price = price;
			this.currency = currency;
		}
	}
}
