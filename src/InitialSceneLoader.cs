using UnityEngine;
using System.Collections;

/// <summary>
/// Loads the configured scene after waiting one frame, so that other Start methods in the current
/// scene run first.
/// </summary>
public class InitialSceneLoader : MonoBehaviour
{
	[SerializeField]
	private string sceneToLoad;

	private void Start()
	{
		StartCoroutine(LoadSceneDelay());
	}

	private IEnumerator LoadSceneDelay()
	{
		yield return null;
		Application.LoadLevel(sceneToLoad);
	}
}
