/*
 * Wraps the Facebook SDK behind one persistent, lazily created component that handles
 * initialisation, login, link sharing, the user's name and picture, the friends list, a scores
 * query and app-event logging. Each request stores its completion delegate in a single field. When
 * the user is not logged in, the request calls CallFBLogin with a parameterless overload, which
 * reissues the request with that stored delegate once login succeeds. Results arrive through SDK
 * callbacks. Errors are appended to the static logMessage trace and forwarded to FbEvents
 * subscribers through ErrorOccured.
 */
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class FbFunctions : MonoBehaviour, ICustomFacebook
{
	/// <summary>
	/// Assigned only by the Instance getter, which creates it on first access.
	/// </summary>
	private static FbFunctions instance;


	/// <summary>
	/// Receives the downloaded texture, or null after a failed Graph request, plus the user id it
	/// was requested for.
	/// </summary>
	private delegate void LoadPictureCallback(Texture texture, string id);

	#region Variables
	private FbUser userInfo = new FbUser ();
	private List<FbUser> userFriends;

	private int scoreToSubmit;
	private bool fbIsInit = false;

	private List<string> readPermisions = new List<string> () { "email,public_profile"};
	private List<string> publishPermisions = new List<string> () { "publish_actions"};
	/// <summary>
	/// Cleared on the first publish-permission request, so publish permissions are asked for at
	/// most once per instance.
	/// </summary>
	private bool requestPublish = true;

	/// <summary>
	/// Each request kind has one slot, so starting a new request of the same kind before the
	/// previous one finishes replaces the callback the earlier one will call.
	/// </summary>
	private UnityAction CompleteMethodLogin;
	private UnityAction CompleteMethodLoginFailed;
	private UnityAction CompleteMethodShare;
	private UnityAction<FbUser> CompleteMethodUserInfo;
	private UnityAction<List<FbUser>> CompleteMethodUserFriendsInfo;
	private UnityAction<bool, string> CompleteMethodSubmitScore;

	public static string logMessage = string.Empty;

	#endregion
	/// <summary>
	/// On first access, creates a GameObject that is kept across scene loads and attaches this
	/// component to it; later calls return the same instance.
	/// </summary>
	public static FbFunctions Instance {
		get {
			if (instance == null) {
				GameObject fbObject = new GameObject ();
				fbObject.name = "FacebookObject";
				DontDestroyOnLoad (fbObject);
				instance = fbObject.AddComponent<FbFunctions> ();
			}
			return instance;
		}
	}

	/// <summary>
	/// The trace line is the same whatever the message; only the message itself reaches FbEvents
	/// listeners.
	/// </summary>
	private void ErrorOccured(string message)
	{
		logMessage += "\nLogin Error-> Remove events\n";
		FbEvents.errorMessage(message);
	}

	#region FB.Init()

	/// <summary>
	/// When the SDK is not yet initialised, activation waits and runs inside the Init callback.
	/// </summary>
	public void ActivateApp()
	{
		if (FB.IsInitialized)
			FB.ActivateApp ();
		else 
			FB.Init (() => FB.ActivateApp ());
	}
	public void CallFBInit()
	{
		logMessage += "\nFB.Init started";
		FB.Init (OnInitComplete);

	}

	private void OnInitComplete()
	{
		fbIsInit = true;
        logMessage += "\nFB.Init completed: Is user logged in? " + FB.IsLoggedIn;
		Debug.Log ("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
        print("INIT COMPLETTTTTTTTTTTTTT");
	}

	private void OnHideUnity (bool isGameShown) 
	{
		Debug.Log ("Is game showing? " + isGameShown);
	}

	#endregion
	#region Login

	public void CallFBLogin(UnityAction CompleteMethod, UnityAction CompleteMethodFailed)
	{
        print("ACUM VREAU SA MA LOGHEZ      " + fbIsInit);
		this.CompleteMethodLogin = CompleteMethod;
		this.CompleteMethodLoginFailed = CompleteMethodFailed;
		if (!FB.IsInitialized) {
			logMessage += "\nCall fb Init";
			// After Init, the parameterless CallFBLogin reruns this method with the callbacks just
			// stored, and this time it takes the login branch.
			FB.Init (CallFBLogin, OnHideUnity);
		} else if (!FB.IsLoggedIn) {
			logMessage = logMessage + "\n" + "init: " + fbIsInit +" login: "+ FB.IsLoggedIn;
			FB.LogInWithReadPermissions (readPermisions, LoginResult);
		} else {
			logMessage += "\nAlready logged in";
			// Completes synchronously, before this method returns.
			CompleteMethodLogin ();
		}
	}

	public void CallFBLogin()
	{
		CallFBLogin (CompleteMethodLogin, CompleteMethodLoginFailed);
	}

	void LoginResult (IResult result)
	{
		// Success needs a non-null result with no error text and no cancellation. The following
		// branches split failures by cause, and each one calls the failure callback.
		if (result != null && string.IsNullOrEmpty (result.Error) && !result.Cancelled) {
			CompleteMethodLogin ();
		} else if (result == null) {
			ErrorOccured("Login Error: Null Result");
			CompleteMethodLoginFailed ();
		} else if (!string.IsNullOrEmpty (result.Error)) {
			ErrorOccured("Login Error:" + result.Error);
			logMessage = logMessage + "\nLogin Error:" + result.Error;
			CompleteMethodLoginFailed ();
		} else if (result.Cancelled) {
			ErrorOccured("Login Error:" + result.RawResult);
			logMessage = logMessage + "\nLogin Error:" + result.RawResult;
			CompleteMethodLoginFailed ();
		} else if (!string.IsNullOrEmpty (result.RawResult)) {

			bool hasPublishPermission = false;
			foreach (var permission in AccessToken.CurrentAccessToken.Permissions) {
				if (permission == "publish_actions")
					hasPublishPermission = true;
			}
			// Asks for publish permissions once, with LoginResult also handling that second
			// response.
			if (!hasPublishPermission && requestPublish) {
				requestPublish = false;
				FB.LogInWithPublishPermissions (publishPermisions, LoginResult);
			} else {
				CompleteMethodLogin ();
			}
			logMessage += "\nLoginComplete";
		} else {
			CompleteMethodLoginFailed ();
			ErrorOccured("Login Error: Empty Response");
			logMessage += "\nLogin Error: Empty Response";
		}
	}

	public bool IsLoggedIn()
	{
		return FB.IsLoggedIn;
	}

	#endregion

	#region Feed
	public void ShareOnFacebook(UnityAction CompleteMethod)
	{
		this.CompleteMethodShare = CompleteMethod;
		
		Uri uri_link = new Uri("https://play.google.com/store/apps/details?id=com.example.flightsim2018");
		Uri uri_image = new Uri("http://images.example/mobile-games/game-icon-200x200.png");
        
		FB.ShareLink(uri_link,"Flight Sim 2018",
			"Flight Sim 2018 DESCRIPTION", 
			uri_image,CallbackFBFeed);

	}

	protected void CallbackFBFeed(IResult result)
	{
        Debug.Log(result.Cancelled);
		// Errors and cancellation are only logged; CompleteMethodShare runs only on success.
		if (!string.IsNullOrEmpty (result.Error) || result.Cancelled) {
			logMessage = logMessage + "\nFb Feed Error:\n" + result.Error;
		} else {
			logMessage = logMessage + "\nFb Feed Success Response:\n";
			CompleteMethodShare ();
		}
	}
	#endregion

	#region User Info
	public void GetUserInfo(UnityAction<FbUser> CompleteMethod)
	{
		this.CompleteMethodUserInfo = CompleteMethod;
		if (FB.IsLoggedIn) {
			logMessage += "\n Get User Info";
			// Requests only the name field; the handler also reads id from the parsed response.
			string query = "me?fields=name";

			FB.API (query, HttpMethod.GET, UserInfoLoaded);
		} else {
			logMessage += "\nGet User Info-> not logged in";
			// The failure handler is empty, so when login fails, CompleteMethod is never called.
			CallFBLogin (GetUserInfo, FailGetUserInfo);
		}
	}

	private void FailGetUserInfo()
	{
	}

	/// <summary>
	/// Parameterless form used as the login-success callback; it reissues the request with the
	/// stored delegate.
	/// </summary>
	private void GetUserInfo()
	{
		GetUserInfo (CompleteMethodUserInfo);
	}

	private void UserInfoLoaded(IResult result)
	{
		if (!string.IsNullOrEmpty (result.Error)) {
			logMessage = logMessage + "Error User Info Response:\n" + result.Error;
			ErrorOccured("Error User Info Response:\n" + result.Error);

		} else {
			logMessage += "Success User Info Response:\n";
			logMessage = logMessage + "\n" + result.RawResult;
			// Parses the raw JSON into a dictionary and copies name and id into the shared
			// userInfo. The picture is added to userInfo before the callback fires.
			Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize (result.RawResult) as Dictionary<string, object>;
			userInfo.name = dict ["name"].ToString ();
            userInfo.id = dict ["id"].ToString ();

            FbFunctions.LoadPictureCallback loadPictureCallbackMethod = delegate(Texture texture, string id) {
				MyPictureCallback (texture, id);
			};
			LoadPicture (dict ["id"].ToString (), Util.GetPictureURL ("me", 256, 256),loadPictureCallbackMethod) ;

		}	
	}

	/// <summary>
	/// A null texture restarts the picture load for the same id with no retry limit, so
	/// CompleteMethodUserInfo fires only once a texture arrives.
	/// </summary>
	void MyPictureCallback(Texture texture, string id)
	{
		logMessage += "\nMy Picture Callback ";
		if (texture == null) {
			logMessage += "\nTexture was null";
			FbFunctions.LoadPictureCallback loadPictureCallbackMethod = delegate(Texture textur, string i) {

				MyPictureCallback (textur, i);
			};
			LoadPicture (id, Util.GetPictureURL ("me", 256, 256), loadPictureCallbackMethod);
			return;

		}
		// Stored with an as-cast, so a texture that is not a Texture2D becomes null here.
		userInfo.texture = texture as Texture2D;
		logMessage = logMessage + "TEXTURA: " + userInfo.texture.width;
		CompleteMethodUserInfo (userInfo);

	}

	/// <summary>
	/// Works in two steps: a Graph request returns the picture address, then a coroutine downloads
	/// the image. A Graph error skips the download and hands the callback null.
	/// </summary>
	private void LoadPicture(string id, string url, LoadPictureCallback callback)
	{

		FB.API (url, HttpMethod.GET, delegate (IGraphResult result) {
			if (result.Error != null) {
				Util.LogError (result.Error);
				callback (null, id);
				return;
			}
			string pictureUrl = Util.DeserializePictureURLString (result.RawResult);
			logMessage = logMessage + "\n image url: " + pictureUrl;
			StartCoroutine (LoadPictureEnumerator (id, pictureUrl, callback));
			return;
		});
	}

	private IEnumerator LoadPictureEnumerator(string id, string url, LoadPictureCallback callback)
	{
		logMessage += "\n LoadPictureEnumerator";
		WWW www = new WWW (url);
		yield return www;
		logMessage = logMessage + "\n texture loaded " + www.texture;
		callback (www.texture, id);
	}
	#endregion
	#region Submit Score

	public void LoadUserScore()
	{
		if (FB.IsLoggedIn) {
			logMessage += "\nLoad Facebook Scores";
			// Queries scores for this app id; the handler only reports errors and does not read
			// data from a successful response.
			string query = "/" + FB.AppId + "/scores";

			FB.API (query, HttpMethod.GET, UserScoreLoaded);
		} else {
			logMessage += "\nLoad Facebook Scores -> not logged in";
			// A successful login reruns this method; a failed login does nothing.
			CallFBLogin (LoadUserScore, FailLoadUserScore);
		}
	}
	private void FailLoadUserScore()
	{
	}
	private void UserScoreLoaded(IResult result)
	{
		Debug.Log("CALLBACK User SCORE" + result.Error);
		if (!string.IsNullOrEmpty (result.Error)) {
			Debug.Log("EROARE");
			ErrorOccured("\nError Callback Score Response:\n" + result.Error);
		}
	}
	#endregion

	#region Analytics
	public void LogRatedEvent()
	{
		Dictionary<string, object> eventParameters = new Dictionary<string, object>();
		// Logs a rate event with value 5 and a maximum rating of 5.
		eventParameters["fb_max_rating_value"] = 5;
		FB.LogAppEvent("fb_mobile_rate", 5, eventParameters);
	}

	public void LogAchievedLevelEvent(float levelNumber, string levelName)
	{
		Dictionary<string, object> eventParameters = new Dictionary<string, object>();
		eventParameters["fb_level"] = levelName;
		// levelNumber is the event's value; the level name is sent as the fb_level parameter.
		FB.LogAppEvent("fb_mobile_level_achieved", levelNumber, eventParameters);
		
	}

	//Assets trackings
	public void LogPurchase(string packageName, float priceAmount, string priceCurrency)
	{
		// The package name travels as a custom parameter alongside the amount and currency.
		var eventParameters = new Dictionary<string, object>();
		eventParameters["packagename"] = packageName;
		FB.LogPurchase(priceAmount, priceCurrency, eventParameters);
	}

	public void LogRewardLevelCompleteEvent()
	{
		// This event and the other Reward events below are logged by name only, with no value or
		// parameters.
		FB.LogAppEvent("RewardLevelComplete");
	}

	public void LogRewardCreditsEvent()
	{
		FB.LogAppEvent("RewardCredits");
	}

	public void LogRewardCoinsEvent()
	{
		FB.LogAppEvent("RewardCoins");
	}

	public void LogRewardFuelEvent()
	{
		FB.LogAppEvent("RewardFuel");
	}

	public void LogRewardLevelFailedEvent()
	{
		FB.LogAppEvent("RewardLevelFailed");
	}

	public void LogPurchaseSuccessEvent(string packName)
	{
		var eventParameters = new Dictionary<string, object>();
		eventParameters["PackName"] = packName;
		// Each successful purchase counts as value 1 and is tagged with the pack name.
		FB.LogAppEvent("PurchaseSuccess", 1, eventParameters);
	}

	#endregion

	#region User Friends Info
	public void ReadFriendsInfo(UnityAction<List<FbUser>> CompleteMethod)
	{
		this.CompleteMethodUserFriendsInfo = CompleteMethod;
		// A fresh list is created per call, so results never mix with an earlier fetch.
		userFriends = new List<FbUser> ();
		GetFriendsInfo ();
	}

	private void GetFriendsInfo()
	{
		if (FB.IsLoggedIn) {
			logMessage += "\nGet Friends Info";
			string query = "me/friends?fields=name,id";

			FB.API (query, HttpMethod.GET, FriendsInfoLoaded);
		} else {
			logMessage += "\nGet Friends Info-> not logged in";
			// After login succeeds, GetFriendsInfo runs again and appends to the list that
			// ReadFriendsInfo created.
			CallFBLogin (GetFriendsInfo, FailGetFriendsInfo);
		}
	}

	private void FailGetFriendsInfo()
	{
	}

	private void FriendsInfoLoaded(IResult result)
	{
		if (!string.IsNullOrEmpty (result.Error)) {
			logMessage = logMessage + "Error Callback Friends Info Response:\n" + result.Error;
			ErrorOccured("Error Callback Friends Info Response:\n" + result.Error);
		} else {
			logMessage = logMessage + "Success Callback Friends Info Response:\n" + result.RawResult;
			Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize (result.RawResult) as Dictionary<string, object>;
			// Each entry in data is a dictionary whose id and name become one FbUser; an entry
			// missing either key throws.
			List<object> dataListObject = (List<object>)dict ["data"];
			logMessage = logMessage + "\n nr friends " + dataListObject.Count;
			// Both branches hand over the list, which is empty when no friends were returned.
			if (dataListObject.Count > 0) {
				for (int i = 0; i < dataListObject.Count; i++) {
					FbUser user = new FbUser ();

					Dictionary<string, object> data = (Dictionary<string, object>)dataListObject [i];
					user.id = data ["id"].ToString ();
					user.name = data ["name"].ToString ();
					userFriends.Add (user);
				}
				CompleteMethodUserFriendsInfo (userFriends);
			} else {
				logMessage += "no friends";
				CompleteMethodUserFriendsInfo (userFriends);
			}
		}	
	}
	#endregion



	/// <summary>
	/// Uses the same check order as LoginResult, but only logs and reports errors and calls no
	/// completion callbacks.
	/// </summary>
	private void LoginSuccess (ILoginResult result)
	{
		if (result == null) {
			ErrorOccured("Login Error: Null Result");
		} else if (!string.IsNullOrEmpty (result.Error)) {
			ErrorOccured("Login Error:" + result.Error);
			logMessage = logMessage + "\nLogin Error:" + result.Error;
		} else if (result.Cancelled) {
			ErrorOccured("Login Error:" + result.RawResult);
			logMessage = logMessage + "\nLogin Error:" + result.RawResult;
		} else if (!string.IsNullOrEmpty (result.RawResult)) {
			logMessage += "\nLoginComplete";
		} else {
			ErrorOccured("Login Error: Empty Response");
			logMessage += "\nLogin Error: Empty Response";
		}
	}

}
