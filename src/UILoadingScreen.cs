/*
 * A UIScreenManager screen with no behavior beyond the base UIScreen.
 */
using UnityEngine;

public class UILoadingScreen : UIScreenManager.UIScreen
{
	void Start () {

	}

	void Update () {

	}
}
