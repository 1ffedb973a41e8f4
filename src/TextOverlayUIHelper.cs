/*
 * Shows a short-lived overlay label that slides in when enabled. SetText replays the slide once
 * for numeric text above 3. Once the label reads "GO!", Update counts LIVE_DURATION seconds down
 * and then deactivates the object.
 */
using UnityEngine;

public class TextOverlayUIHelper : MonoBehaviour {

	[SerializeField] private UILabel textOverlay;
	private bool didAnimate;
	
	private Animator animator;
	
	const int LIVE_DURATION = 3;

	private float countdown;

	private Animator AnimatorProperty
	{
		get
		{
            if (animator == null)
            {
                animator = (Animator)gameObject.GetComponent(typeof(Animator));
            }
            return animator;
		}
	}
	
	void Awake()
	{
		HideText();
	}
	
	void OnEnable()
	{
		AnimatorProperty.Play("slide_right");
		countdown = LIVE_DURATION;
		didAnimate = false;
	}
	
	public void SetText(string text)
	{
		textOverlay.text = text;
		
		try
		{
			// Non-numeric text such as "GO!" makes int.Parse throw; the empty catch absorbs it and
			// leaves didAnimate unchanged.
			if(int.Parse(textOverlay.text) > 3 && !didAnimate)
			{
				AnimatorProperty.Play("slide_right");
				didAnimate = true;
			}
			else
				didAnimate = false;		
		}
		catch(System.Exception)
		{

		}
	}
	
	public void ShowText()
	{
		gameObject.SetActive(true);
	}
	
	public void HideText()
	{
		gameObject.SetActive(false);
	}
	
	void Update()
	{
		if(textOverlay.text == "GO!")
		{
			countdown -= Time.deltaTime;

			if(countdown <= 0)
			{
				gameObject.SetActive(false);
				didAnimate = false;
			}
		}
	}
}
