/*
 * Fades in a colored fog for smogDuration seconds. Awake stores the scene's original fog end
 * distance and color. EnableFog blends from those to nearFogDistance and smogColor over
 * smogAnimationDuration. After the countdown the modifier ends itself, and DisableFog blends back
 * starting from whatever color is showing. Each transition stops both coroutines first, so a
 * restart midway replaces the running fade.
 */
using UnityEngine;
using System.Collections;

public class SmogModifier : MonoBehaviour, IPropertyModifier {
	[SerializeField]
	private PropertyModifierScript propertyModifier;
	[SerializeField]
	private float smogDuration;
	[SerializeField]
	private Color smogColor;

	private float smogDurationUpdate;
	private float oldFogEndDistance;
	private Color oldFogColor;

	[SerializeField]
	private float nearFogDistance = 7f;

	private float smogAnimationDuration = 3f;

	private void Awake() {
		// Captured once, so these are the fog values at load time; changes made to RenderSettings
		// later are not picked up.
		oldFogEndDistance = RenderSettings.fogEndDistance;
		oldFogColor = RenderSettings.fogColor;
	}

	#region IPropertyModifier implementation
	public void StartModifier () {
		StopCoroutine("DisableFog");
		StopCoroutine("EnableFog");

		StartCoroutine("EnableFog");
		
		smogDurationUpdate = smogDuration;
	}
	
	public void UpdateModifier () {
		smogDurationUpdate -= Time.deltaTime;

		if(smogDurationUpdate <= 0f) {
			propertyModifier.EndPropertyModifier(this);
		}
	}
	
	public void EndModifier () {
		StopCoroutine("DisableFog");
		StopCoroutine("EnableFog");

		StartCoroutine("DisableFog");
	}

	public void PauseModifier () {}

	public void UnpaseModifier () {}

	private IEnumerator EnableFog() {
		float duration = smogAnimationDuration;
		float fogEndDistance;

		do {
			// duration counts down from 3 to 0, so the lerp factor falls from 1 to 0. With an
			// original end distance of 50, 1.5 seconds in gives 7 + 43 * 0.5 = 28.5.
			duration = Mathf.Clamp(duration - Time.deltaTime, 0f, smogAnimationDuration);

			fogEndDistance = Mathf.Lerp(nearFogDistance, oldFogEndDistance, duration/smogAnimationDuration);
			Color fogColor = Color.Lerp(smogColor, oldFogColor, duration/smogAnimationDuration);

			RenderSettings.fogEndDistance = fogEndDistance;
			RenderSettings.fogColor = fogColor;
			
			yield return null;
		} while(fogEndDistance > nearFogDistance);
	}

	private IEnumerator DisableFog() {
		// Counting up from 0 means distance always restarts from nearFogDistance, while the color
		// starts from the current fog color.
		float duration = 0f;
		Color fogColor = RenderSettings.fogColor;
		float fogEndDistance;
		
		do {
			duration = Mathf.Clamp(duration + Time.deltaTime, 0f, smogAnimationDuration);
			
			fogEndDistance = Mathf.Lerp(nearFogDistance, oldFogEndDistance, duration/smogAnimationDuration);
			RenderSettings.fogEndDistance = fogEndDistance;
			RenderSettings.fogColor = Color.Lerp(fogColor, oldFogColor, duration/smogAnimationDuration);
			
			yield return null;
		} while(fogEndDistance < oldFogEndDistance);
		
		// Assigns the exact originals after the loop, so no rounding from the last lerp step
		// remains.
		RenderSettings.fogColor = oldFogColor;
		RenderSettings.fogEndDistance = oldFogEndDistance;
	}
	#endregion
}
