using UnityEngine;

// Prints the game version on the UILabel
public class VersionPrinter : MonoBehaviour 
{
	[SerializeField] private UILabel label; // UILabel component to take control of

	// Use this for initialization
	void Start () 
	{
		// Prints the version number on the UILabel
		label.text = ApplicationMain.Instance.Version;
	}
}
