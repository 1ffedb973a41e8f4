/*
 * Adds a booster particle effect at each toe of the character and switches or freezes both
 * together. Awake finds the toes by path under this transform, creates one instance of the prefab
 * per toe and hides them. Show and Hide turn both instances on and off, while Pause and Unpause
 * act on their particle systems.
 */
using UnityEngine;

public class CosmicChargeVFX : CharacterVfxManager.AbstractCharacterVfx
{
	[SerializeField] private GameObject boosterParticlePrefab;
	[SerializeField] private string leftToeLocation;
	[SerializeField] private string rightToeLocation;

	private Transform leftToe;
	private Transform rightToe;

	private GameObject leftBoosterParticleInstance;
	private GameObject rightBoosterParticleInstance;

	private void Awake()
	{
		// transform.Find searches by path below this object, so these strings must match child
		// paths in the hierarchy.
		leftToe = transform.Find(leftToeLocation);
		rightToe = transform.Find(rightToeLocation);
		
		leftBoosterParticleInstance = Instantiate(boosterParticlePrefab) as GameObject;
		leftBoosterParticleInstance.transform.parent = leftToe;
		// Zeroing the local position and rotation and setting a unit scale places the effect
		// exactly on the toe.
		leftBoosterParticleInstance.transform.localPosition = Vector3.zero;
		leftBoosterParticleInstance.transform.localRotation = Quaternion.identity;
		leftBoosterParticleInstance.transform.localScale = Vector3.one;
		
		rightBoosterParticleInstance = Instantiate(boosterParticlePrefab) as GameObject;
		rightBoosterParticleInstance.transform.parent = rightToe;
		rightBoosterParticleInstance.transform.localPosition = Vector3.zero;
		rightBoosterParticleInstance.transform.localRotation = Quaternion.identity;
		rightBoosterParticleInstance.transform.localScale = Vector3.one;

		leftBoosterParticleInstance.SetActive(false);
		rightBoosterParticleInstance.SetActive(false);
	}

	private void OnDestroy()
	{
		Destroy(leftBoosterParticleInstance);
		Destroy(rightBoosterParticleInstance);
	}
	
	public override void Show()
	{
		leftBoosterParticleInstance.SetActive(true);
		rightBoosterParticleInstance.SetActive(true);
	}
	
	public override void Hide()
	{
		leftBoosterParticleInstance.SetActive(false);
		rightBoosterParticleInstance.SetActive(false);
	}
	
	public override void Pause()
	{
		leftBoosterParticleInstance.particleSystem.Pause();
		rightBoosterParticleInstance.particleSystem.Pause();
	}
	
	public override void Unpause()
	{
		// Play resumes a paused particle system from where it stopped.
		leftBoosterParticleInstance.particleSystem.Play();
		rightBoosterParticleInstance.particleSystem.Play();
	}
}
