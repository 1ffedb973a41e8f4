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
	private float oldFogStart;
	private Color oldFogColor;

	[SerializeField]
	private float nearFogDistance = 7f;

	private float smogAnimationDuration = 3f;

	private void Awake() {
		oldFogStart = RenderSettings.fogEndDistance;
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
		float fogStartDistance;

		do {
			duration = Mathf.Clamp(duration - Time.deltaTime, 0f, smogAnimationDuration);

			fogStartDistance = Mathf.Lerp(nearFogDistance, oldFogStart, duration/smogAnimationDuration);
			Color fogColor = Color.Lerp(smogColor, oldFogColor, duration/smogAnimationDuration);

			RenderSettings.fogEndDistance = fogStartDistance;
			RenderSettings.fogColor = fogColor;
			
			yield return null;
		} while(fogStartDistance > nearFogDistance);
	}

	private IEnumerator DisableFog() {
		float duration = 0f;
		Color fogColor = RenderSettings.fogColor;
		float fogStartDistance;
		
		do {
			duration = Mathf.Clamp(duration + Time.deltaTime, 0f, smogAnimationDuration);
			
			fogStartDistance = Mathf.Lerp(nearFogDistance, oldFogStart, duration/smogAnimationDuration);
			RenderSettings.fogEndDistance = fogStartDistance;
			RenderSettings.fogColor = Color.Lerp(fogColor, oldFogColor, duration/smogAnimationDuration);
			
			yield return null;
		} while(fogStartDistance < oldFogStart);
		
		RenderSettings.fogColor = oldFogColor;
		RenderSettings.fogEndDistance = oldFogStart;
	}
	#endregion
}
