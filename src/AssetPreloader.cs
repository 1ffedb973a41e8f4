/*
 * Loads the main_menu scene from Start, on this object's first frame.
 */
using UnityEngine;

public class AssetPreloader : MonoBehaviour {
	void Awake ()
	{
	}

	void Start ()
	{
        Application.LoadLevel("main_menu");	
	}
}
