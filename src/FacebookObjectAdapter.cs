/*
 * Wraps the Facebook SDK for one scene object reached through the static Instance. Each request
 * sets isProcessing and its SDK callback clears it, so callers can poll IsProcessing while a call
 * is pending. Initialisation and login both end in initializeFacebookUser, which builds a
 * FacebookUser and hands it the public event delegates; that user then issues the detail, picture,
 * like and friend requests and raises those events as replies arrive. onInitLoginFailedEvent fires
 * when initialisation finds no logged-in user.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Facebook;
using PluginObject.FacebookHelper;

public class FacebookObjectAdapter : MonoBehaviour {
	#region Events
	public delegate void OnLoginCallback(FacebookUser fbUser);
	public delegate void OnPictureCallback(FacebookUser fbUser);
	public delegate void OnLikeCallback(FacebookUser fbUser);
	public delegate void OnInitLoginFailed();

	public OnLoginCallback onLoginCallbackEvent;
	public OnPictureCallback onPictureCallbackEvent;
	public OnLikeCallback onLikeCallbackEvent;
	public OnInitLoginFailed onInitLoginFailedEvent;
	#endregion

	[SerializeField]
	private string[] permissions = new string[]{"email", "publish_actions","user_likes"};
	[SerializeField]
	private string postToWallTitle = string.Empty;
	[SerializeField]
	private string postToWallPic = string.Empty;
	[SerializeField]
	private string postToWallLinkName = string.Empty;

	[SerializeField]
	private string inviteTitle = string.Empty;
	[SerializeField]
	private string inviteMessage = string.Empty;


	private bool hasInit = false;
	private bool isProcessing = false;
	private static FacebookObjectAdapter instance = null;

	private FacebookUser currentUser = null;
	public bool HasInit { get { 
			return hasInit;
		}
	}

	public bool IsLoggedIn {  
		get { return FB.IsLoggedIn; }
	}
	public bool IsProcessing {
		get { return isProcessing;}
		set { isProcessing = value;}
	}

	public void InitializeFB() {
		isProcessing = true;
		FB.Init(OnFBInitialized);
	}
	
	public void LoginFB ()
	{
		isProcessing = true;
		StringBuilder sb = new StringBuilder();
		for (int i =0;i<permissions.Length;i++) {
			sb.Append(permissions[i]);	
			if(i < permissions.Length-1) {
				sb.Append(",");	
			}
		}
		
		string permissionsString = sb.ToString();
		FB.Login (permissionsString, OnFBLogin);
	}

	/// <summary>
	/// A coroutine, so nothing runs unless the caller starts it; it logs out and then waits two
	/// seconds.
	/// </summary>
	public IEnumerator LogoutFB() {
		isProcessing =true;
		FB.Logout();
		yield return new WaitForSeconds(2f);
	}

	public void PostToWall() {
		isProcessing = true;

		// The link's query carries the current user id, or "guest" when no one is logged in.
		FB.Feed( 
		        FB.UserId,
		        "https://apps.facebook.com/" + FB.AppId + "/?challenge_brag=" + (FB.IsLoggedIn ?  FB.UserId : "guest"),
		        postToWallLinkName,
		        postToWallTitle,
		        string.Empty,
		        postToWallPic,
		        string.Empty,
		        string.Empty,
		        string.Empty,
		        string.Empty,
		        null,
		        fbResult => {
						isProcessing=false;
				if (fbResult.Error != null) {
					Debug.Log(fbResult.Error);
				}
		});
	}

	public void InviteFriends() {
		isProcessing = true;
		FB.AppRequest(message:inviteMessage, title: inviteTitle, callback: OnAppRequestCallback);
	}

	private void OnFBInitialized() {
		isProcessing =false;
		hasInit = true;
		if(FB.IsLoggedIn){
			Debug.Log("User " + FB.UserId + 
			          " is already logged in!");
			initializeFacebookUser();
		}
		else {
			if(onInitLoginFailedEvent != null) {
				onInitLoginFailedEvent();
			}
		}
	}
	
	private void OnFBLogin(FBResult fbResult) {
		isProcessing =false;
		// A failed or declined login logs the error and builds no user.
		if (fbResult.Error != null || !FB.IsLoggedIn) {
			Debug.Log(fbResult.Error);
			return;
		}
		Debug.Log("User " + FB.UserId + " has logged in!");
		initializeFacebookUser();
	}
	
	public void OnAppRequestCallback(FBResult result) {
		isProcessing =false;
		
		Dictionary<string, object> dict = Json.Deserialize(result.Text)
			as Dictionary<string, object>;
		object obj;
		
		// If the reply does not parse to a JSON object, nothing is logged.
		if (dict != null && dict.TryGetValue("cancelled", out obj)) {
			Debug.Log("Request Cancelled");	
		} else if(dict != null && dict.TryGetValue("request", out obj)) {
			Debug.Log ("Request Sent");
		}
	}
	
	
	public static FacebookObjectAdapter Instance {
		get { 
			return instance; 
		}
	}

	void Awake() {
		// The last instance to wake replaces the static; GetComponent returns the first component
		// of this type on the object.
		instance = GetComponent<FacebookObjectAdapter>();
	}
	
	private void initializeFacebookUser() {
		currentUser = new FacebookUser();
		FacebookUser.PicDetails details = new FacebookUser.PicDetails();
		details.width = 128;
		details.height = 128;
		// The delegate fields are read now, so handlers added to the events after this call are
		// not notified for this user.
		currentUser.API_GetInitialUserDetails(FB.UserId,details,onLoginCallbackEvent,onPictureCallbackEvent,onLikeCallbackEvent);
	}
}
