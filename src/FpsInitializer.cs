/*
 * Sets the target frame rate from the inspector value, keeps this object across scene loads, and
 * turns off the FPS display outside debug builds.
 */
using UnityEngine;

public class FpsInitializer : MonoBehaviour 
{
	[SerializeField]
	private int fps;
	[SerializeField]
	private GUIText hudGuiText;
	[SerializeField]
	private HUDFPS hudFPS;

	void Awake ()
	{
		Application.targetFrameRate = fps;
		DontDestroyOnLoad (gameObject);
		
		if (!Debug.isDebugBuild)
		{
			hudGuiText.enabled = false;
			hudFPS.enabled = false;
		}
	}
}
