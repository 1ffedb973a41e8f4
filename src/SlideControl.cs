using UnityEngine;

public class SlideControl : MonoBehaviour 
{
	// Transform for movement
	[SerializeField] Transform sliderTransform;
	[SerializeField] Transform minimumTransform;
	[SerializeField] Transform maximumTheTransform;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 mouse = Input.mousePosition;
 
        if (Input.GetMouseButtonDown(1)) 
        {
        	sliderTransform.localPosition = mouse;
        }
	}
}
