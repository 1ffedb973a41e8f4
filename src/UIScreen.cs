using UnityEngine;

public class UIScreen : MonoBehaviour {
	[SerializeField]protected UIScreenTransitionManager stMan;
    protected UIScreenTransitionManager StMan
    {
        get
        {
            if (stMan == null)
            {
                stMan = (UIScreenTransitionManager) FindObjectOfType(typeof(UIScreenTransitionManager));
            }
            return stMan;
        }
    }


	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
}
