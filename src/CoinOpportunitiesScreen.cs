/*
 * Screen type holding a serialized background object and no behavior of its own.
 */
using UnityEngine;


public class CoinOpportunitiesScreen : UIScreenManager.UIScreen {
    [SerializeField]
    GameObject blackBG;
}
