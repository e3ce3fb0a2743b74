/*
 * Token request body: the API key goes in appToken and the user id in externalId.
 */
namespace ValdaRix.AppMan.Models
{
	internal class UserTokenRequestModel
	{
		public string appToken;
		public string externalId;

		public UserTokenRequestModel(string appToken, string externalId)
		{
			this.appToken = appToken;
			this.externalId = externalId;
		}
	}
}
