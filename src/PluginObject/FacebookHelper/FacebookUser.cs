/*
 * Holds one Facebook user's profile and fills it through separate Graph API requests that
 * API_GetInitialUserDetails starts together: name fields, a profile picture, page likes and the
 * friend list. Each reply has its own handler that updates the matching field and, for the first
 * three, calls the delegate passed in, so callers get login, picture and like notifications
 * independently and in whatever order replies arrive. The like request is sent only while
 * FB.IsLoggedIn is true.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Facebook;
using SimpleJSON;
using System.Text;

namespace PluginObject.FacebookHelper {
	public class FacebookUser {

		public delegate void FacebookFriendQuery(FacebookUser fbUser);

		public struct PicDetails{
			public int? width;
			public int? height;
			public string type;
		}

		private FacebookObjectAdapter.OnLoginCallback loginCallback;
		private FacebookObjectAdapter.OnPictureCallback pictureCallback;
		private FacebookObjectAdapter.OnLikeCallback likeCallback;

		private string id = null;
		private string firstName = null;
		private string lastName = null;
		private Texture2D profilePic = null;

		private bool hasLikedPage = false;

		private List<string> friendIds = null;


		public string Id { 
			get { 
				return id;
			}
		}
		public string FirstName { 
			get { 
				return firstName;
			}
		}
		public string LastName { 
			get { 
				return lastName;
			}
		}
		public Texture2D ProfilePic { 
			get { 
				return profilePic;
			}
		}
		public bool HasLikedPage { 
			get { 
				return hasLikedPage;
			}
		}


		/// <summary>
		/// Usable only after FriendResults has run, since friendIds is null until then; friends a
		/// and b with user c give "[a,b,c]", and no friends give "[c]".
		/// </summary>
		public string FriendIDsString {
			get {
				string postText = "[";
				foreach(string fID in friendIds) {
					postText += fID + ",";
				}
				postText += FB.UserId;
				postText+="]";
				return postText;
			}
		}

		public List<string> FBFriendIds {
			get {
				return friendIds;
			}
		}


		public void API_GetInitialUserDetails(string id, FacebookUser.PicDetails details, FacebookObjectAdapter.OnLoginCallback loginCallback, FacebookObjectAdapter.OnPictureCallback pictureCallback, FacebookObjectAdapter.OnLikeCallback likeCallback) {
			this.id = id;
			this.loginCallback = loginCallback;
			this.pictureCallback = pictureCallback;
			this.likeCallback = likeCallback;
			
			StringBuilder sb = new StringBuilder();
			sb.Append("/");
			sb.Append(id);
			sb.Append("?fields=id,first_name,last_name");
			
			string pictureURL = FacebookUtils.GetPictureURL(id, details.width,details.height,details.type);
			
			FB.API (sb.ToString(), HttpMethod.GET, InitialUserDetails);
			FB.API (pictureURL,HttpMethod.GET, ProfilePicUserDetails);

			
			CheckForLikes();
			
			// Friend ids land in friendIds through FriendResults; no delegate is called for them.
			FB.API("/me?fields=friends",HttpMethod.GET,FriendResults);
		}
		
		public void CheckForLikes() {
			if(FB.IsLoggedIn) {
				// An unnamed root with a "likes" child holding name and id serialises as
				// "likes.fields(name,id)".
				APIField me = new APIField(string.Empty);
				APIField likes =me.addAPIField("likes");
				likes.addAPIField("name");
				likes.addAPIField("id");
				FB.API("/me?fields="+me.ToString(),Facebook.HttpMethod.GET, LikeResults);
				
			}
		}
		
		
		private void FriendResults(FBResult result) {
			friendIds = new List<string>();
			
			// Reads friends.data with SimpleJSON and keeps each entry's id.
			JSONNode friends = JSON.Parse(result.Text)["friends"]["data"];
			for (int i = 0; i < friends.Count;i++){ 
				friendIds.Add(friends[i]["id"]);
			}

			Debug.Log(FriendIDsString);
		}


		private void LikeResults(FBResult result) {
			if(result.Error != null) {
				Debug.Log(result.Error);
			} else {
				Dictionary<string, object> dic = Json.Deserialize(result.Text) as Dictionary<string, object>;
				object objResult;
				// Scans likes.data for an entry whose id equals the app id and stops at the first
				// match; hasLikedPage is never set back to false.
				if(dic.TryGetValue("likes",out objResult)){
					Dictionary<string, object> dataObj = (Dictionary<string, object>) objResult;
					if(dataObj.TryGetValue("data", out objResult)){

						List<object> liked = (List<object>) objResult;
						for(int i =0; i < liked.Count; i++) {
							 Dictionary<string, object> likedObj = (Dictionary<string, object>) liked[i];

							if(likedObj.TryGetValue("id", out objResult)) {
								string likeID = (string) objResult;
								if(likeID == FB.AppId) {
									hasLikedPage = true;
									break;
								}
							}
						}
					}
				}

				// Runs on any error-free reply whether or not a match was found, and not at all
				// after an error.
				if(likeCallback != null) {
					likeCallback(this);
				}
			}
			
		}

		private void InitialUserDetails(FBResult fbResult) {
			// Name requested
			Debug.Log(fbResult.Text);
			Dictionary<string, object> dic = Json.Deserialize(fbResult.Text) as Dictionary<string, object>;

			object objResult;
			if(dic != null && dic.TryGetValue("first_name", out objResult)){
				firstName = (string)objResult;
			}
			
			if(dic != null && dic.TryGetValue("last_name", out objResult)){
				lastName = (string) objResult;
			}

			// Runs even when neither name was found, leaving those fields null.
			if(loginCallback != null) {
				loginCallback (this);
			}
		}

		private void ProfilePicUserDetails(FBResult fbResult) {
			profilePic = fbResult.Texture;

			if(pictureCallback != null) {
				pictureCallback(this);
			}
		}
	
		
		public override string ToString() {
			return string.Format("[FacebookUser] id: {0}, name: {1} {2}.", id, firstName,lastName);		
		}
		
	}
}
