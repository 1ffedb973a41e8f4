/*
 * Keeps one scene-persistent handler that fetches leaderboard rows, tracks the player's high score
 * and feeds registered LeaderboardsPanel objects. UpdateLeaderboardsData starts two requests, and
 * their callbacks fill the "Facebook" and "Global" lists with "facebookId|score" strings, set a
 * per-key refresh flag and call RefreshPanels. A panel can also poll IsNeedRefresh and then read
 * GetLeaderboardsData, which clears the flag. High scores live in PlayerPrefs under "HighScore/"
 * plus a Facebook user ID, with GameData as the fallback.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class LeaderboardsHandler : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Awake; each Awake replaces the previous value.
    /// </summary>
    private static LeaderboardsHandler _instance = null;
    public static LeaderboardsHandler Instance
    {
        get { return _instance; }
    }

    public int PlayerScore { get; private set; }

    /// <summary>
    /// Only the "Facebook" and "Global" keys exist, and UpdateLeaderboardsData indexes them
    /// directly.
    /// </summary>
    private Dictionary<string, List<string>> leaderboardsData;
    private Dictionary<string, bool> leaderboardsPanelReset;
    private Dictionary<string, LeaderboardsPanel> leaderboardsPanelList;

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);

        leaderboardsPanelList = new Dictionary<string, LeaderboardsPanel>();

        leaderboardsData = new Dictionary<string, List<string>>();
        leaderboardsData.Add("Facebook", new List<string>());
        leaderboardsData.Add("Global", new List<string>());

        leaderboardsPanelReset = new Dictionary<string, bool>();
        leaderboardsPanelReset.Add("Facebook", false);
        leaderboardsPanelReset.Add("Global", false);

        PlayerScore = 0;
    }

    void OnDestroy()
    {
        leaderboardsData.Clear();
        leaderboardsPanelList.Clear();
    }

    public void UpdateLeaderboardsData()
    {
        // When offline or logged out, nothing is cleared, so the earlier lists and rank text stay
        // on screen.
        if (Application.internetReachability == NetworkReachability.NotReachable || !FacebookGameHandler.Instance.IsLoggedIn)
            return;

        UIDataManager.Instance.ChangeValue("PlayerRank", "???");
        UIDataManager.Instance.ChangeValue("PlayerScore", "???");

        // Flags and lists are reset before the requests start, so a panel reading in the meantime
        // gets no stale rows.
        leaderboardsPanelReset["Facebook"] = false;
        leaderboardsData["Facebook"].Clear();
        leaderboardsPanelReset["Global"] = false;
        leaderboardsData["Global"].Clear();

        #region Facebook Leaderboards
        // Both requests ask for board "1"; this callback keeps only rows whose facebook_id is a
        // friend's or the player's own.
        StartCoroutine(LeaderboardCalls.QueryLeaderboardEntries("1", delegate (JSONNode result)
        {
            if (result["userrank"].AsInt > 0)
            {
                UIDataManager.Instance.ChangeValue("PlayerRank", result["userrank"].Value);
                UIDataManager.Instance.ChangeValue("PlayerScore", result["userscore"].Value);
            }
            else
            {
                UIDataManager.Instance.ChangeValue("PlayerRank", "Unranked");
                UIDataManager.Instance.ChangeValue("PlayerScore", "0");
            }

            for (int i = 0; i < result["leaderboards"].Count; i++)
            {
                JSONNode leaderboard = result["leaderboards"][i];

                if (FacebookGameHandler.Instance.FBUser.FBFriendIds.Contains(leaderboard["facebook_id"].Value) ||
                    (leaderboard["facebook_id"].Value == FB.UserId))
                {
                    leaderboardsData["Facebook"].Add((string)leaderboard["facebook_id"] + "|" + (string)leaderboard["score"]);
                }
            }

            leaderboardsPanelReset["Facebook"] = true;
            RefreshPanels("Facebook");
        }));
        #endregion

        #region Global Leaderboards
        StartCoroutine(LeaderboardCalls.QueryLeaderboardEntries("1", delegate (JSONNode result)
        {
            for (int i = 0; i < result["leaderboards"].Count; i++)
            {
                JSONNode leaderboard = result["leaderboards"][i];

                leaderboardsData["Global"].Add((string)leaderboard["facebook_id"] + "|" + (string)leaderboard["score"]);
            }

            leaderboardsPanelReset["Global"] = true;
            RefreshPanels("Global");
        }));
        #endregion

        // Runs at once, before either callback, and reads only local data.
        UpdatePlayerScore();
    }

    #region Leaderboards Data Handlers
    public void RefreshPanels(string leaderboardsKey)
    {
        if (!leaderboardsPanelList.ContainsKey(leaderboardsKey))
            return;

        leaderboardsPanelList[leaderboardsKey].RefreshBoard();
    }

    public bool IsNeedRefresh(string leaderboardsKey)
    {
        if (!leaderboardsPanelReset.ContainsKey(leaderboardsKey))
            return false;

        return leaderboardsPanelReset[leaderboardsKey];
    }

    /// <summary>
    /// Reading clears the flag, so IsNeedRefresh is true once per finished request; an unknown key
    /// gives an empty array and leaves the flags untouched.
    /// </summary>
    public string[] GetLeaderboardsData(string leaderboardsKey)
    {
        if (!leaderboardsData.ContainsKey(leaderboardsKey))
            return new string[0];

        leaderboardsPanelReset[leaderboardsKey] = false;
        return leaderboardsData[leaderboardsKey].ToArray();
    }
    #endregion

    /// <summary>
    /// The first panel registered for a key stays, and later registrations for that key are
    /// ignored.
    /// </summary>
    public void AddLeaderboard(string leaderboardKey, LeaderboardsPanel leaderboardsPanel)
    {
        if (leaderboardsPanelList.ContainsKey(leaderboardKey))
            return;

        leaderboardsPanelList.Add(leaderboardKey, leaderboardsPanel);
    }

    /// <summary>
    /// The source is chosen in order: the logged-in user's stored score, then the score stored for
    /// LastFBUser, then GameData.Instance.HighScore; a missing key reads as 0.
    /// </summary>
    public void UpdatePlayerScore()
    {
        if (FacebookGameHandler.Instance.IsLoggedIn)
            PlayerScore = PlayerPrefs.GetInt("HighScore/" + FB.UserId, 0);
        else if (PlayerPrefs.GetString("LastFBUser", string.Empty) != string.Empty)
            PlayerScore = PlayerPrefs.GetInt("HighScore/" + PlayerPrefs.GetString("LastFBUser"), 0);
        else
            PlayerScore = GameData.Instance.HighScore;

        UIDataManager.Instance.ChangeValue("HighScore", PlayerScore.ToString());
    }

    public void PostScore(int score)
    {
        // Only a strictly higher positive score is taken: with PlayerScore at 120, posting 120
        // does nothing and 150 replaces it.
        if (score <= PlayerScore || score <= 0)
            return;

        PlayerScore = score;
        UIDataManager.Instance.ChangeValue("HighScore", PlayerScore.ToString());

        // Writes follow the same order as UpdatePlayerScore, so its next call reads back this
        // score; offline, the score stays only in PlayerPrefs.
        if (FacebookGameHandler.Instance.IsLoggedIn)
        {
            PlayerPrefs.SetInt("HighScore/" + FB.UserId, PlayerScore);
            PlayerPrefs.Save();

            if (Application.internetReachability != NetworkReachability.NotReachable)
                StartCoroutine(LeaderboardCalls.PostToLeaderboard("1", FB.UserId, PlayerScore));

        }
        else
        {
            if (PlayerPrefs.GetString("LastFBUser", string.Empty) != string.Empty)
            {
                PlayerPrefs.SetInt("HighScore/" + PlayerPrefs.GetString("LastFBUser"), PlayerScore);
                PlayerPrefs.Save();
            }
            else
            {
                GameData.Instance.HighScore = score;
            }
        }
    }
}
