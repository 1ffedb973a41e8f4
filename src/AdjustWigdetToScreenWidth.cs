/*
 * Widens a widget once at Start when the panel's view is wider than aspectRatio.
 */
using UnityEngine;

public class AdjustWigdetToScreenWidth : MonoBehaviour
{
	[SerializeField]
	private UIPanel panel;

	[SerializeField]
	private UIWidget widget;

	[SerializeField]
	private float aspectRatio;


	// This script is used to resize a uiwidget to scale with the width of the screen.
	// Because the game uses a letter box, it is possible for the screen's resolution
	// to be wider than the given aspect ratio, and as such, this is used to adjust the 
	// widget's width to be slightly wider than normal.
	void Start()
	{
		var ratio = panel.GetViewSize().x / panel.GetViewSize().y;

		if (ratio > aspectRatio)
		{
			// Width scales 2048 by the view ratio, e.g. a ratio of 2.0 gives 4096; at or below
			// aspectRatio the widget keeps its width.
			widget.width = Mathf.CeilToInt(2048 * ratio);
		}
	}
}
