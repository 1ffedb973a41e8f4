/*
 * A screen whose OnBack override ignores the back action entirely.
 */
using UnityEngine;

public class ScreenBlockerScreen : UIScreenManager.UIScreen
{
	/// <summary>
	/// Overridden TO DO NOTHING! Disable back functionality for this UIScreen.
	/// </summary>
	public override void OnBack()
	{
	}
}
