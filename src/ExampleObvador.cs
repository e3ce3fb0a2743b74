/*
 * Adds game-specific server settings and helpers on top of the generic Obvador base. BaseUrl
 * builds a root address from the editor or mobile protocol and host fields.
 * ExampleNotObvadorPostAction appends a route to that address to post a model.
 * ExampleObvadorFunction reads GameData and LoggedInUser from the base to set the user's item.
 */
using System.Linq;
using ValdaRix;
using UnityEngine;

/// <summary>
/// A per-game implementation of the ValdaRix.Obvador class which contains all Parse/Game-Server communication methods
/// </summary>
public class ExampleObvador : ValdaRix.Obvador<ExampleObvadorUser, ExampleGameDataModel, ExampleObvadorUserData>
{
	protected const string TARGET_URL_DEV  = "localhost:3007";
	protected const string TARGET_URL_TEST = "Example-test.herokuapp.com";
	protected const string TARGET_URL_PROD = "Example.herokuapp.com";

	[Header("Editor")] [Popup("http", "https")]
	public string EditorProtocol = "http";

	[Popup(TARGET_URL_DEV, TARGET_URL_TEST, TARGET_URL_PROD)] public string EditorUrl      = TARGET_URL_DEV;
	[Header("Mobile")] [Popup("http", "https")]
	public string   MobileProtocol = "https";

	[Popup(TARGET_URL_DEV, TARGET_URL_TEST, TARGET_URL_PROD)] public string MobileUrl      = TARGET_URL_TEST;
	public string EditorUrlOverride = null;
	public string MobileUrlOverride = null;

	public override string BaseUrl
	{
		// Application.isEditor picks the Editor or Mobile pair, and a non-empty override replaces
		// the popup host. The result is protocol, "://", host and a trailing slash.
		get { return Application.isEditor
			? string.Format("{0}://{1}/", EditorProtocol, string.IsNullOrEmpty(EditorUrlOverride) ? EditorUrl : EditorUrlOverride)
			: string.Format("{0}://{1}/", MobileProtocol, string.IsNullOrEmpty(MobileUrlOverride) ? MobileUrl : MobileUrlOverride); }
	}

	protected override string GameName
	{
		get { return "Example"; }
	}

	protected override string PackageName
	{
		get { return "com.example.fireliner"; }
	}

	protected override string AppGcmSenderId
	{
		get { return "1234567"; }
	}

	protected override float ParseObvadorInterval
	{
		get { return 7.0f; }
	}

	protected string URL_EXAMPLE(string param)
	{
		return string.Format("/example/{0}/doStuff", param);
	}

	public static ExampleObvador Instance
	{
		get { return ValdaRix.Singletons.UnitySingleton.GetSynchronousCodeGeneratedInstance<ExampleObvador>(); }
	}

	public ExampleModel[] ExampleGameItems
	{
		get { return GameData.ExampleGameItems; }
	}

	public ExampleModel DefaultGameItem
	{
		// Returns null when the item list is empty.
		get { return ExampleGameItems.FirstOrDefault(); }
	}

	/// <summary>
	/// Example obvador function - similiar to how user data would be retrieved via Obvador
	/// </summary>
	/// <param name="itemNumber">Int which represents ID in Parse</param>
	public void ExampleObvadorFunction(int itemNumber)
	{
		// If no item has this number, the user's item becomes null. If several match, the first
		// one wins.
		LoggedInUser.UserData.ExampleUserItem = ExampleGameItems.FirstOrDefault(i => i.ExampleItemInt == itemNumber);
	}

	/// <summary>
	/// Example user-post function
	/// </summary>
	/// <param name="exampleData">ExampleData object</param>
	public void ExampleNotObvadorPostAction(ExampleModel exampleData)
	{
		// The response is handled asynchronously in the callback. Any exception while parsing it
		// is logged, not rethrown.
		HTTP.Request.Post(BaseUrl + URL_EXAMPLE("SomeParam"), exampleData, Token, LogPrefix)
			.Send(requestResponse =>
			{
				try
				{
					var res = HTTP.Request.ParseRequestResponse<ExampleRequestResponseModel>(requestResponse, null, null, false);

					// An unsuccessful result is ignored without logging.
					if (res.isSuccess)
					{
						Debug.Log("Result: " + res.ExampleResultModel);
					}
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
				}
			});
	}
}
