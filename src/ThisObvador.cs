/*
 * Configures the game's server-backed singleton. It builds the base URL from inspector settings
 * for the editor or a device, loads game collections as JSON, redeems friend invites and fills in
 * default character data. After the singleton registers, base initialisation waits until
 * ObvadorData reports its data as loaded. The data listener list is built without waiting, and
 * every listener in it is notified whenever a sync delivers data. A failed collection load, or
 * lost connectivity, shows a popup whose two buttons both quit the application. Offline play is
 * reported as unsupported.
 */
using ValdaRix;
using System;
using System.Collections.Generic;

using Event = ValdaRix.Models.ObvadorEvent;
using ValdaRix.Models;
using HTTP;
using UnityEngine;
using UnityEngine.UI;

public class ThisObvador : Obvador<ObvadorUser<ThisObvadorUserData>, ThisGameDataModel, ThisObvadorUserData>
{
	protected const string TARGET_URL_DEV = "localhost:3007";
	protected const string TARGET_URL_TEST = "game-test.example";
	protected const string TARGET_URL_PROD = "game-prod.example";

	private ObvadorData _data;

	[PopupAttribute("http", "https")]
	[HeaderAttribute("Editor")]
	public string EditorProtocol = "http";

	[PopupAttribute(TARGET_URL_DEV, TARGET_URL_TEST, TARGET_URL_PROD)]
	public string EditorUrl = TARGET_URL_DEV;

	[PopupAttribute("http", "https")]
	[HeaderAttribute("Mobile")]
	public string MobileProtocol = "https";

	[PopupAttribute(TARGET_URL_DEV, TARGET_URL_TEST, TARGET_URL_PROD)]
	public string MobileUrl = TARGET_URL_TEST;

	public string EditorUrlOverride;
	public string MobileUrlOverride;

	// Event listeners
	public EventListenersWithSenders ResourcesChangedListener = new EventListenersWithSenders();
	/// <summary>
	/// Together with ResourcesChangedListener these make up lstDataListeners, so each one fires on
	/// every data sync. ObvadorVirtualStore also fires the resources and specials listeners after a
	/// purchase.
	/// </summary>
	public EventListenersWithSenders EquippedItemsChangedListener = new EventListenersWithSenders();
	public EventListenersWithSenders SpecialsChangedListener = new EventListenersWithSenders();

	// Define your urls here, just like this example
	#region <urls>
	protected string URL_EXAMPLE(string param) { return string.Format("/example/{0}/doStuff", param); }
	#endregion </urls>

	public static ThisObvador Instance
	{
		get
		{
			// Nothing is cached here; each access asks the UnitySingleton helper for the instance.
			return ValdaRix.Singletons.UnitySingleton.GetSynchronousCodeGeneratedInstance<ThisObvador>();
		}
	}

	public ObvadorData Data
	{
		get
		{
			// Creates the data object on first access and logs when it does; later reads return
			// that same object.
			if (_data == null)
			{
				Debug.Log(@"GetData == null");
				_data = new ObvadorData();
			}
			return _data;
		}
	}

	public List<EventListenersWithSenders> lstDataListeners;

	/// <summary>
	/// Base initialisation runs inside the isDataLoaded callback, so it waits for the data. The
	/// listener list is assigned after that call returns, and the null check in
	/// NotifySyncDataListeners covers any notification that comes earlier.
	/// </summary>
	protected override void InitAfterRegisteringAsSingleInstance()
	{
		Data.isDataLoaded(() =>
		{
			var gm = GameManager.Instance;
			base.InitAfterRegisteringAsSingleInstance();
			
			Debug.Log(@"AfterInit");
		});

		lstDataListeners = new List<EventListenersWithSenders>() { ResourcesChangedListener, SpecialsChangedListener, EquippedItemsChangedListener };
	}

	/// <summary>
	/// Sends a GET to the getGameData path with the data name and the user token, then passes the
	/// response's jsonFile, deserialised as T, to callBack. A parse failure, or an exception thrown
	/// inside callBack itself, is logged and shows the quit popup.
	/// </summary>
	public void GetGameCollectionsJson<T>(string dataName, Action<T> callBack)
	{
		Debug.Log(string.Format(@"ObvadorData: GetGameCollectionsJson({0})", dataName));

		Request.Get(BaseUrl + @"/bts/public/getGameData/" + dataName, null, this.Token, LogPrefix)
			.Send((requestResponse) =>
			{
				try
				{
					var gameDataResult = Request.ParseRequestResponse<GameDataResult<T>>(requestResponse,JsonSerializerSettings);

					callBack(gameDataResult.jsonFile);

				}
				catch (Exception ex)
				{
					Debug.LogException(ex);

					Debug.LogError(string.Format(@"ObvadorData: GetGameCollectionsJson({0}) Faild", dataName));
					ShowResetGameMessage();
				}
			});
	}

    /// <summary>
    /// Posts the inviting user's id. Only a response with status ok marks the invite reward as
    /// received and calls SyncData(true). Other statuses change nothing, and exceptions are only
    /// logged.
    /// </summary>
    public void RedeemFriendOnInvite(string invitingUserId)
    {
        Request
            .Post(this.BaseUrl + @"/bts/RedeemFriendOnInvite", new ValueModel<string>(invitingUserId), this.Token, LogPrefix)
            .Send((requestResponse) => {
				try
				{
					var typedResponse = Request.ParseRequestResponse<InviteFriendRedeemResult>(requestResponse, JsonSerializerSettings);

					if (typedResponse.status == "ok")
					{
						// We are DONE here
						ThisObvador.Instance.LoggedInUser.UserData.Character.isAlreadyRecommendToFriendReceived = true;
                        Instance.SyncData(true);
                        Debug.Log("isRecommendToFriendReceived: " + ThisObvador.Instance.LoggedInUser.UserData.Character.isAlreadyRecommendToFriendReceived);
					}
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
				}
			});
    }

	/// <summary>
	/// Notifies the listeners in list order: resources, specials, then equipped items. Before the
	/// list is built, nothing happens.
	/// </summary>
	protected override void NotifySyncDataListeners(bool IsGotDataFromServer)
	{
		if (lstDataListeners != null)
		{
			foreach (var x in lstDataListeners)
			{
				x.NotifyListeners();
			}
		}
	}

	public override string BaseUrl
	{
		get
		{
			// The editor settings in the editor, the mobile ones elsewhere; a non-empty override
			// replaces the chosen host.
			return Application.isEditor
				? string.Format(@"{0}://{1}/", EditorProtocol, (string.IsNullOrEmpty(EditorUrlOverride) ? EditorUrl : EditorUrlOverride))
				: string.Format(@"{0}://{1}/",
				MobileProtocol,
				(string.IsNullOrEmpty(MobileUrlOverride) ? MobileUrl : MobileUrlOverride)
			);
		}
	}

	protected override string GameName
	{
		get { return @"bts"; }
	}

	protected override string PackageName
	{
		get { return "com.prirovel.breakthestone"; }
	}

	protected override string AppGcmSenderId
	{
		get { return "YOUR_GCM_SENDER_ID"; }
	}

	protected override string OneSignalGameId
	{
		get { return "YOUR_ONESIGNAL_APP_ID"; }
	}

	protected override float ParseObvadorInterval
	{
		get { return 7.0f; }
	}

	protected override ThisGameDataModel SanitizeGameData(ThisGameDataModel gameData)
	{
		return base.SanitizeGameData(gameData);
	}

	/// <summary>
	/// After the base defaults, creates an empty character and profile only when the character is
	/// null, so an existing profile is replaced in that case. Any exception, for example from a
	/// missing logged-in user, is logged as a warning and swallowed.
	/// </summary>
	protected override void SetDefaults(ThisGameDataModel gameData)
	{
		base.SetDefaults(gameData);

		try
		{
			if (gameData.LoggedInUser.UserData.Character == null)
			{
				Debug.Log(@"CREATED DEFAULT USER");
				gameData.LoggedInUser.UserData.Character = Assets.ThisObvador.Default.createEmptyCharacter();
				gameData.LoggedInUser.UserData.Profile = Assets.ThisObvador.Default.createEmptyUserProfile();
			}
		}
		catch (Exception ex)
		{
			Debug.LogWarning(ex.Message);
		}
	}

	// ** Just so we can override it **
	protected override bool IsSupportedOffline
	{
		get
		{
			// Tells the base class that offline play is not supported.
			return false;
		}
	}

    /// <summary>
    /// Shows a restart dialog when the users loses internet connection
    /// </summary>
    protected override void ShowNoConnectivityPopupMessage()
    {
        ShowResetGameMessage();
    }

    public void ShowResetGameMessage()
    {
        // Both the confirm and the dismiss action call ResetGame, so quitting is the popup's only
        // outcome.
        ObvadorPopUpMessage.Show("Cannot connect to the server. Press Ok to Quit", this.ResetGame, this.ResetGame);
    }

    public void ResetGame()
    {
        // Application.Quit is ignored in the editor, so there the popup closes without ending
        // play.
        Application.Quit();
    }

	protected override string AppManApiKey
	{
		get { return Consts.APPMAN_API_KEY; }
	}

	protected override string FlurryAndroidKey
	{
		get { return Consts.FLURRY_APP_KEY_ANDROID; }
	}

	protected override string FlurryiOSKey
	{
		get { return string.Empty; }
	}
}
