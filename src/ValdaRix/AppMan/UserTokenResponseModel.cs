/*
 * Shape of the token response; AppManAPI reads only token and ignores isNew.
 */
namespace ValdaRix.AppMan
{
	internal class UserTokenResponseModel
	{
		public string token;
		public bool isNew;

		public UserTokenResponseModel(string token, bool isNew)
		{
			this.token = token;
			this.isNew = isNew;
		}
	}
}
