/*
 * Pages through tutorial panels by tweening a camera between them. OnEnable jumps to the first
 * panel and highlights its indicator. Previous and Next stop at either end, snap the camera to the
 * current panel, move the highlight and tween to the neighbour's local position. OpenTutorial
 * records whether the tutorial button opened it.
 */
using UnityEngine;

public class UITutorial : UIScreen 
{
	[SerializeField] GameObject[] tutorialObjects;
	[SerializeField] UISprite[] tutorialIndicators;
	int index;
	[SerializeField] GameObject cameraObject;
	[SerializeField] TweenPosition cameraTweener;
	bool fromTutorialButton;

	public bool isFromTutorialButton
	{
		get{return fromTutorialButton;}
	}

	void OnEnable()
	{
		index = 0;
		cameraObject.transform.position = tutorialObjects[index].transform.position;
		// Starts at 1 because index 0 is highlighted right after the loop.
		for(int i = 1; i < tutorialIndicators.Length; ++i)
		{
			tutorialIndicators[i].color = new Color(255, 255, 255);
		}
		tutorialIndicators[index].color = new Color(255, 255, 0);
	}
	
	public void Previous()
	{
		if(index == 0)
			return;
		
		// Resetting and snapping first makes each tween start from the current panel, even if the
		// last tween was still playing.
		cameraTweener.ResetToBeginning();
		cameraObject.transform.position = tutorialObjects[index].transform.position;


		tutorialIndicators[index].color = new Color(255, 255, 255);
		index--;
		Debug.Log("From: " + cameraObject.transform.localPosition + " TO: " + tutorialObjects[index].transform.localPosition);
		cameraTweener.from = cameraObject.transform.localPosition;
		cameraTweener.to = tutorialObjects[index].transform.localPosition;
		cameraTweener.Play(true);
		tutorialIndicators[index].color = new Color(255, 255, 0);
	}
	public void Next()
	{
		// The last index is the end; for example, with 4 panels Next does nothing at index 3.
		if(index == tutorialObjects.Length - 1)
			return;

		cameraTweener.ResetToBeginning();
		cameraObject.transform.position = tutorialObjects[index].transform.position;

		tutorialIndicators[index].color = new Color(255, 255, 255);
		index++;
		Debug.Log("From: " + cameraObject.transform.localPosition + " TO: " + tutorialObjects[index].transform.localPosition);
		cameraTweener.from = cameraObject.transform.localPosition;
		cameraTweener.to = tutorialObjects[index].transform.localPosition;
		cameraTweener.Play(true);

		tutorialIndicators[index].color = new Color(255, 255, 0);
	}
	
	public void CloseTutorial()
	{
		StMan.HideTutorialScreen();
	}

	public void OpenTutorial(bool fromTutorialButton){
		gameObject.SetActive(true);
		this.fromTutorialButton = fromTutorialButton;
	}
}
