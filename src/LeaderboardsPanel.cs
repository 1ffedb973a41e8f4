using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// This class handles a leaderboards panel for retrieving said leaderboard, and
/// nothing in particular. Mostly, for instantiating the leaderboards board.
/// </summary>
public class LeaderboardsPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject leaderboardsItemPrefab; // The leaderboards Item Prefab to instantiate

    [SerializeField]
    private string leaderboardsKey; // The leaderboards key for the item to retrieve

    [SerializeField]
    private UIScrollView scrollView;

    [SerializeField]
    private GameObject leaderboardsContainer; // The leaderboards container in the scene

    [SerializeField]
    private GameObject loadingLeaderboards; // The loadin leaderboas object in the scene

    [SerializeField]
    private float pixelDistance = 40.0f; // The pixel distance in between each leaderboards item

    // The loaded leaderboards items from pressing a refresh button
    private List<LeaderboardItemUIHelper> loadedLeaderboardsItems = new List<LeaderboardItemUIHelper>();

    public string LeaderboardsKey
    {
        get
        {
            return leaderboardsKey;
        }
    }

    private void Start()
    {
        LeaderboardsHandler.Instance.AddLeaderboard(leaderboardsKey, this);
    }

    private void OnEnable()
    {
        // Setup loading leaderboards stuff and all
        loadingLeaderboards.SetActive(loadedLeaderboardsItems.Count == 0);

        // If leaderboards handler is null, just return for now :\
        if (LeaderboardsHandler.Instance == null)
        {
            return;
        }

        // If a refresh isn't needed, just return and don't change anything
        if (!LeaderboardsHandler.Instance.IsNeedRefresh(leaderboardsKey))
        {
            return;
        }

        // Clear and reset the position of the scroll view
        Clear();
        scrollView.ResetPosition();

        // We need a refresh, so just clear everything and insert the appropriate items in based off
        // of the retrieved leaderboards
        string[] leaderboards = LeaderboardsHandler.Instance.GetLeaderboardsData(leaderboardsKey);

        loadedLeaderboardsItems.AddRange(FillUp(leaderboardsContainer, leaderboards.Length));

        // Update the items
        for (int i = 0; i < loadedLeaderboardsItems.Count; i++)
        {
            string[] result = leaderboards[i].Split("|".ToCharArray());
            loadedLeaderboardsItems[i].SetLeaderboardItem(i + 1, result[0], result[1]);
        }
        
        // Reset the scroll position to default
        scrollView.ResetPosition();

        // Turn off loading leaderboards
        loadingLeaderboards.SetActive(loadedLeaderboardsItems.Count == 0);
    }

    /// <summary>
    /// Call this to call the parent method OnEnable to ensure
    /// that it looks for new leaderboards. As there's no OnRefresh.
    /// </summary>
    public void RefreshBoard()
    {
        if (gameObject.activeInHierarchy)
        {
            OnEnable();
        }
    }

    /// <summary>
    /// Fills up the given parent game object parameter with the given amount of
    /// leaderboards item prefab instances and return a list of those classes. This
    /// method is going to have to be improved upon somehow to deal with dynamic
    /// widget resizing.
    /// </summary>
    /// <param name="parentObject">The game object to instantiate the items to</param>
    /// <param name="itemCount">The amount</param>
    /// <returns>Returns the list of instances made.</returns>
    private LeaderboardItemUIHelper[] FillUp(GameObject parentObject, int itemCount)
    {
        List<LeaderboardItemUIHelper> helpers = new List<LeaderboardItemUIHelper>();

        float itemHeight = leaderboardsItemPrefab.GetComponent<UIWidget>().height;
        float totalHeight = (itemCount * itemHeight) + (pixelDistance * (itemCount - 1));
        parentObject.GetComponent<UIWidget>().height = Mathf.CeilToInt(totalHeight);
        NGUITools.UpdateWidgetCollider(parentObject.GetComponent<BoxCollider>());

        for (int i = 0; i < itemCount; ++i)
        {
            GameObject instance = Instantiate(leaderboardsItemPrefab) as GameObject;
            instance.transform.parent = parentObject.transform;

            instance.transform.localPosition = (Vector3.up * ((totalHeight * 0.5f) - (itemHeight * 0.5f))) +
                (Vector3.down * (i * (itemHeight + pixelDistance)));

            instance.transform.localScale = Vector3.one; // Just in case

            helpers.Add(instance.GetComponent<LeaderboardItemUIHelper>());
        }

        return helpers.ToArray();
    }

    /// <summary>
    /// Clears the current loaded leaderboards items
    /// </summary>
    private void Clear()
    {
        while (loadedLeaderboardsItems.Count > 0)
        {
            Destroy(loadedLeaderboardsItems[0].gameObject);
            loadedLeaderboardsItems.RemoveAt(0);
        }
    }
}
