/*
 * Fills one leaderboard row by writing rank and score at once and showing a placeholder name and
 * picture. It then sends two Facebook Graph API requests whose callbacks replace the name and the
 * picture when they return.
 */
using UnityEngine;

public class LeaderboardItemUIHelper : MonoBehaviour
{
    [SerializeField]
    private UILabel playerName;

    [SerializeField]
    private UILabel playerScore;

    [SerializeField]
    private UILabel playerRank;

    [SerializeField]
    private UITexture playerImage;

    [SerializeField]
    private Texture2D defaultPlayerImage;

    public void SetLeaderboardItem(int position, string facebookID, string score)
    {
        // Fixed depths stack the row background below the name, rank, score and picture, in that
        // order.
        GetComponent<UIWidget>().depth = 10;
        playerName.depth = 11; 
        playerRank.depth = 12;
        playerScore.depth = 13;
        playerImage.depth = 14;

        playerRank.text = position.ToString();
        playerScore.text = score;
        playerName.text = "...";
        playerImage.mainTexture = defaultPlayerImage;

        // On an error the name becomes ???; otherwise the response is parsed as JSON and its name
        // field is shown.
        FB.API("/" + facebookID + "?fields=name", Facebook.HttpMethod.GET, (fbResult) => {
            if (fbResult.Error != null && fbResult.Error != string.Empty)
            {

                playerName.text = "???";
                return;
            }

            //Parse the result
            SimpleJSON.JSONNode jsonResult = SimpleJSON.JSON.Parse(fbResult.Text);

            //Get Player's Name
            playerName.text = jsonResult["name"].Value;
        });

        string url = PluginObject.FacebookHelper.FacebookUtils.GetPictureURL(facebookID, 128, 128);
        Debug.Log("***Start Rertrieving Images: " + url);

        // A failed picture request only logs, so the default texture set above stays.
        FB.API(url, Facebook.HttpMethod.GET, fbResult =>
        {
            Debug.Log("****Image Retrieved****");

            if (fbResult.Error != null && fbResult.Error != string.Empty)
            {
                Debug.Log("***Error");
                return;
            }

            playerImage.mainTexture = fbResult.Texture;
        });
    }
}
