/*
 * OnBack has an empty body, so the back key does nothing here.
 */
using UnityEngine;

public class LoadingScreen : UIScreenManager.UIScreen {

    public override void OnBack() {
       
    }
}
