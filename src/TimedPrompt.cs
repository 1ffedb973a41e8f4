using UnityEngine;

public class TimedPrompt : MonoBehaviour 
{
	protected const float WAIT_TIME = 5f;
	private float timer;

	// Use this for initialization
	void Start () { timer = 0; }

	void OnEnable()
	{
		timer = 0;
	}

	// Update is called once per frame
	void Update () 
	{
		timer += Time.deltaTime;

		if (timer >= WAIT_TIME) Hide();
	}

	protected virtual void Hide()
	{
		gameObject.SetActive(false);
	}
}
