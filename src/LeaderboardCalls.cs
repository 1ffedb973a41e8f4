using System.Collections;
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;
using System;

public class LeaderboardCalls
{

    /// <summary>
    /// The web server.
    /// </summary>
    const string webServer = "http://leaderboard.example/ManilaRush/";

    /// <summary>
    /// Queries the entries of the current user in the given leaderboard.
    /// </summary>
    /// <param name="leaderboardId">Leaderboard identifier.</param>
    /// <param name="callback">Callback.</param>
    public static IEnumerator QueryUserEntries(string leaderboardId, Action<JSONNode> callback)
    {
        string param = "leaderboard_id=" + leaderboardId + "&querytype=userentry_query&user=" + FB.UserId;
        Debug.Log("Query all parameter: " + param);
        WWW www = new WWW(webServer + "leaderboards/querylb.php" + "?" + param);
        yield return www;
        Debug.Log("Database Query LB Result" + www.text);
        if (www.error != null)
            yield break;

        JSONNode ret = JSON.Parse(www.text);
        callback(ret);
    }

    /// <summary>
    /// Queries all entries of the leaderboard.
    /// </summary>
    /// <param name="leaderboardId">Leaderboard identifier.</param>
    /// <param name="callback">Callback.</param>
    public static IEnumerator QueryLeaderboardEntries(string leaderboardId, Action<JSONNode> callback)
    {
        string param = "leaderboard_id=" + leaderboardId + "&querytype=allentry_query&user=" + FB.UserId;
        Debug.Log("Query all parameter: " + param);
        WWW www = new WWW(webServer + "leaderboards/querylb.php" + "?" + param);
        yield return www;
        Debug.Log("Database Query LB Result" + www.text);
        if (www.error != null)
            yield break;

        JSONNode ret = JSON.Parse(www.text);
        callback(ret);
    }

    /// <summary>
    /// Queries the entry of the current user.
    /// </summary>
    /// <param name="leaderboardId">Leaderboard identifier.</param>
    /// <param name="callback">Callback.</param>
    public static IEnumerator QueryMe(string leaderboardId, Action<JSONNode> callback)
    {
        string param = "leaderboard_id=" + leaderboardId + "&querytype=selectentry_query&facebook_ids=" + "[" + FB.UserId + "]" + "&user=" + FB.AppId;
        Debug.Log("Query all Friends parameter: " + param);
        WWW www = new WWW(webServer + "leaderboards/querylb.php" + "?" + param);
        yield return www;
        Debug.Log("Database Query LB Result" + www.text);
        if (www.error != null)
            yield break;

        JSONNode ret = JSON.Parse(www.text);
        callback(ret);
    }

    /// <summary>
    /// Posts to leaderboard.
    /// </summary>
    /// <returns>The to leaderboard.</returns>
    /// <param name="leaderboardId">Leaderboard identifier.</param>
    /// <param name="facebookId">Facebook identifier.</param>
    /// <param name="score">Score.</param>
    public static IEnumerator PostToLeaderboard(string leaderboardId, string facebookId, int score)
    {
        string param = "leaderboard_id=" + leaderboardId + "&facebook_id=" + FB.UserId + "&score=" + score;
        Debug.Log("Post parameter: " + param);
        WWW www = new WWW(webServer + "leaderboards/postlb.php" + "?" + param);
        yield return www;
        Debug.Log("Post LB Result" + www.text);
    }
}
