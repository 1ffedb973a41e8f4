/*
 * Holds a static liked flag, which the login button resets on logout, and a page ID constant.
 */
using UnityEngine;
using Facebook;

public class LikeFacebookButton : MonoBehaviour 
{
	public static bool hasLiked = true;

	public static readonly string
		MANILA_RUSH_PAGE_ID = "YOUR_FACEBOOK_PAGE_ID"
	;

	private GameData data;

	void OnEnable()
	{
	}

	public void VisitPage()
	{
	}
}
