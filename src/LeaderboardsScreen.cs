/*
 * Show never opens this screen; it pops an OK dialog saying leaderboards are unavailable.
 */
using UnityEngine;

public class LeaderboardsScreen : UIScreenManager.UIScreen {

    public override void Show() {
        UIScreenManager.Instance.Get<MessageDialogScreen>("MessageDialog").SetOk("Leaderboards is Temporarily Unavailable.");
    }
}
