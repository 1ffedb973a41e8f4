/*
 * Plays a sequence of splash objects behind a full-screen whiteout texture, then loads nextScene.
 * Start hides every splash, makes the whiteout opaque and waits delayBeforeDisplaySplash.
 * ShowSplash handles one index per coroutine and starts a fresh coroutine for the next index until
 * the array is exhausted.
 */
using System.Collections;
using UnityEngine;

public class SplashUIHelper : MonoBehaviour
{
	[SerializeField]
	private UITexture uiWhiteout;

	[SerializeField]
	private GameObject[] splashObjects;

	[SerializeField]
	private string nextScene;

	[SerializeField]
	private float delayPerSplash = 1.0f;

	[SerializeField]
	private float whiteInOutDelay = 1.0f;

	[SerializeField]
	private float delayBeforeDisplaySplash = 1.0f;

	/// <summary>
	/// Hides all splash objects, covers the screen and starts the splash sequence.
	/// </summary>
	void Start()
	{
		for (int i = 0; i < splashObjects.Length; i++)
		{
			splashObjects[i].SetActive(false);
		}

		uiWhiteout.alpha = 1.0f;

		StartCoroutine(DelaySplash());
	}

	/// <summary>
	/// Coroutine, delay itself before it shows a splashUI 
	/// </summary>
	/// <returns>The splash coroutine.</returns>
	private IEnumerator DelaySplash()
	{
		yield return new WaitForSeconds(delayBeforeDisplaySplash);

		StartCoroutine(ShowSplash(0));
	}

	/// <summary>
	/// Coroutine, show the splash page and show a white out
	/// </summary>
	/// <returns>The splash.</returns>
	private IEnumerator ShowSplash(int splashIndex)
	{
		if (splashIndex < splashObjects.Length)
		{
			splashObjects[splashIndex].SetActive(true);

			// Fade in: alpha falls from 1 to 0 over whiteInOutDelay, e.g. 0.25 s into a 1 s delay
			// gives 0.75. Clamping to 0 makes the last frame exactly transparent, and a delay of 0
			// skips the loop, so there is no division by zero.
			float countDown = whiteInOutDelay;

			while (countDown > 0)
			{
				countDown -= Time.deltaTime;

				if (countDown < 0)
				{
					countDown = 0;
				}

				uiWhiteout.alpha = countDown / whiteInOutDelay;
				yield return null;
			}

			// Stay on screen for sometime.
			yield return new WaitForSeconds(delayPerSplash);

			countDown = whiteInOutDelay;

			while (countDown > 0)
			{
				countDown -= Time.deltaTime;

				if (countDown < 0)
				{
					countDown = 0;
				}

				// Mirrors the fade in, rising from 0 back to opaque before the splash is hidden.
				uiWhiteout.alpha = 1.0f - (countDown / whiteInOutDelay);
				yield return null;
			}

			splashObjects[splashIndex].SetActive(false);

			StartCoroutine(ShowSplash(splashIndex + 1));
		}
		else
		{
			// With no splash objects, this runs right after the first delay.
			Application.LoadLevel(nextScene);
		}
	}
}
