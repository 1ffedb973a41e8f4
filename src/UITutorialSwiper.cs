/*
 * When a touch is released, a horizontal drag beyond swipeSensitivity pages the tutorial:
 * rightward to the previous panel, leftward to the next.
 */
using UnityEngine;

public class UITutorialSwiper : MonoBehaviour 
{
	[SerializeField]float swipeSensitivity;
	[SerializeField]UITutorial tutorialScreen;

	void OnPress(bool isDown) 
	{
        if (!isDown) 
		{
			
            Vector2 totalDelta = UICamera.currentTouch.totalDelta;
			Debug.Log(totalDelta.x);
			if(totalDelta.x > swipeSensitivity)
			{
				tutorialScreen.Previous();
			}
			else if(totalDelta.x < -swipeSensitivity)
			{
				tutorialScreen.Next();
			}
        }
    }
}
