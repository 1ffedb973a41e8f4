/*
 * Shows a remaining fraction as a row of segment objects next to a power-up icon. UpdateValue
 * hides segments from the top down to the filled count and turns the lower ones red or orange as
 * the fraction falls. SetActiveAllSegments, run on enable and on Reset, turns every segment back
 * on in green.
 */
using UnityEngine;
using System.Collections.Generic;

public class SegmentedBarTimer : MonoBehaviour {
    
	
	[SerializeField] private List<GameObject> segments;
	[SerializeField] private UISprite iconSprite;

	[SerializeField]private float percentFull;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void UpdateValue(float value, float cap)
	{
		percentFull = value / cap;
		
		// The cast truncates; with 20 segments at 0.37 full, 7.4 becomes 7.
		int numSegments = (int)(segments.Count * percentFull);
		
		// The loop stops above index numSegments, so segments 0 through numSegments stay as they
		// are, and hidden ones come back only through SetActiveAllSegments.
		for(int i = segments.Count - 1; i > numSegments; i--)
		{
			segments[i].SetActive(false);
		}

		// Below a fifth of the segments the visible ones turn red, and below half they turn
		// orange; otherwise they keep the green from the last reset.
		if (numSegments < segments.Count / 5)
		{
			for(int i = 0; i <= numSegments; i++)
			{
				UISprite sprite = (UISprite)segments[i].GetComponent(typeof(UISprite));
				sprite.spriteName = "powerup_red_meter";
			}
		}
		else if(numSegments < segments.Count / 2)
		{
			for(int i = 0; i <= numSegments; i++)
			{
				UISprite sprite = (UISprite)segments[i].GetComponent(typeof(UISprite));
				sprite.spriteName = "powerup_orange_meter";
			}
		}
	}
	
	public void UsePiggyBankSprite()
	{
		UseSprite("powerup_piggybank_icon");
	}
	
	public void UseAgilaSprite()
	{
		UseSprite("powerup_energydrink_icon");
	}

	public void UseShieldSprite()
	{
		UseSprite("powerup_shield_icon");
	}

	public void Use2xSprite()
	{
		UseSprite("powerup_2x_icon");
	}

	public void Use3xSprite()
	{
		UseSprite("scorebooster_icon");
	}
	
	public void UseSprite(string name)
	{
		iconSprite.spriteName = name;
		iconSprite.MakePixelPerfect ();
	}
	
	public void SetActiveAllSegments(bool pActive)
	{
        foreach(GameObject segment in segments)
        {
            segment.SetActive(pActive);
            UISprite sprite = (UISprite)segment.GetComponent(typeof(UISprite));
            sprite.spriteName = "powerup_green_meter";
        }
		
	}
	
	public void OnEnable()
	{
		SetActiveAllSegments(true);
	}
	
	public void Reset()
	{
		SetActiveAllSegments(true);
	}
}
