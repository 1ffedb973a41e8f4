using UnityEngine;

public class UIAssembler : MonoBehaviour {

    public static string SCENE_IN_GAME = "in-game";
	// Use this for initialization
	void Awake () 
	{
        Application.LoadLevelAdditive(SCENE_IN_GAME);
	}
    void Start()
    {
    }

	// Update is called once per frame
	void Update () {
	
	}
}
