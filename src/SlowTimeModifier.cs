/*
 * Slows the whole game to 0.4 speed and slides the music pitch down toward 0.2. Ending or pausing
 * sets the time scale back to 1 and slides the pitch up to 1; resuming slows it again. It has no
 * countdown, so it lasts until ended from elsewhere. Each switch stops the opposite coroutine by
 * name before starting its own, so only one changes currentPitch at a time.
 */
using UnityEngine;
using System.Collections;

public class SlowTimeModifier : MonoBehaviour, IPropertyModifier {
	private float minPitch = 0.2f;
	private float maxPitch = 1f;

	private float currentPitch = 1f;

	#region IPropertyModifier implementation
	public void StartModifier() {
		Time.timeScale = 0.4f;

		VfxManager.GetInstance().ShowAgilaVfx();

		// Coroutines must be started by name for StopCoroutine with a string to find them.
		StopCoroutine("NormalSoundCoroutine");
		StartCoroutine("SlowSoundCoroutine");
	}
	
	public void UpdateModifier () {}
	
	public void EndModifier () {
		Time.timeScale = 1f;

		VfxManager.GetInstance().HideAgilaVfx();

		StopCoroutine("SlowSoundCoroutine");
		StartCoroutine("NormalSoundCoroutine");
	}
	
	public void PauseModifier () {
		Time.timeScale = 1f;

		StopCoroutine("SlowSoundCoroutine");
		StartCoroutine("NormalSoundCoroutine");
	}
	
	public void UnpaseModifier () {
		Time.timeScale = 0.4f;
		
		StopCoroutine("NormalSoundCoroutine");
		StartCoroutine("SlowSoundCoroutine");
	}
	#endregion

	private IEnumerator SlowSoundCoroutine() {
		do {
			// Time.deltaTime is scaled by timeScale, so at 0.4 the pitch drops about 0.4 per real
			// second; going from 1 to 0.2 takes about 2 real seconds.
			currentPitch = Mathf.Clamp(currentPitch -  Time.deltaTime, minPitch, maxPitch);

			SoundManager.GetInstance().SetMusicPitch(currentPitch);

			yield return null;
		} while(currentPitch > minPitch);
	}

	private IEnumerator NormalSoundCoroutine() {
		do {
			// With timeScale back at 1, rising from 0.2 to 1 takes about 0.8 seconds.
			currentPitch = Mathf.Clamp(currentPitch +  Time.deltaTime, minPitch, maxPitch);

			SoundManager.GetInstance().SetMusicPitch(currentPitch);
			
			yield return null;
		} while(currentPitch < maxPitch);
	}
}
