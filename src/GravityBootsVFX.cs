/*
 * Attaches a boot model and a gravity particle effect to each ankle of the character and switches
 * all four together. Awake finds the ankles by path under this transform. It instantiates the left
 * and right boot prefabs and two copies of the shared particle prefab, parents each to its ankle
 * and hides them. OnDestroy destroys the four instances. Show and Hide turn them on and off, while
 * Pause and Unpause leave them untouched.
 */
using UnityEngine;

public class GravityBootsVFX : CharacterVfxManager.AbstractCharacterVfx
{
	[SerializeField] private GameObject leftBootPrefab;
	[SerializeField] private GameObject rightBootPrefab;
	[SerializeField] private GameObject gravityParticlePrefab;
	[SerializeField] private string leftAnkleLocation;
	[SerializeField] private string rightAnkleLocation;

	private Transform leftAnkle;
	private Transform rightAnkle;

	private GameObject leftBootInstance;
	private GameObject rightBootInstance;
	private GameObject leftGravityParticleInstance;
	private GameObject rightGravityParticleInstance;

	private void Awake()
	{
		// transform.Find resolves these as paths below this object, and they must name existing
		// children for the parenting below to work.
		leftAnkle = transform.Find(leftAnkleLocation);
		rightAnkle = transform.Find(rightAnkleLocation);
		
		leftBootInstance = Instantiate(leftBootPrefab) as GameObject;
		leftBootInstance.transform.parent = leftAnkle;
		// Resetting local position, rotation and scale after parenting puts the boot exactly at
		// the ankle, with the ankle's orientation.
		leftBootInstance.transform.localPosition = Vector3.zero;
		leftBootInstance.transform.localRotation = Quaternion.identity;
		leftBootInstance.transform.localScale = Vector3.one;
		
		leftGravityParticleInstance = Instantiate(gravityParticlePrefab) as GameObject;
		leftGravityParticleInstance.transform.parent = leftAnkle;
		leftGravityParticleInstance.transform.localPosition = Vector3.zero;
		leftGravityParticleInstance.transform.localRotation = Quaternion.identity;
		leftGravityParticleInstance.transform.localScale = Vector3.one;
		
		rightBootInstance = Instantiate(rightBootPrefab) as GameObject;
		rightBootInstance.transform.parent = rightAnkle;
		rightBootInstance.transform.localPosition = Vector3.zero;
		rightBootInstance.transform.localRotation = Quaternion.identity;
		rightBootInstance.transform.localScale = Vector3.one;
		
		// The same particle prefab is instantiated a second time, so each ankle gets its own copy.
		rightGravityParticleInstance = Instantiate(gravityParticlePrefab) as GameObject;
		rightGravityParticleInstance.transform.parent = rightAnkle;
		rightGravityParticleInstance.transform.localPosition = Vector3.zero;
		rightGravityParticleInstance.transform.localRotation = Quaternion.identity;
		rightGravityParticleInstance.transform.localScale = Vector3.one;

		// All four objects stay hidden until Show is called.
		leftBootInstance.SetActive(false);
		leftGravityParticleInstance.SetActive(false);
		rightBootInstance.SetActive(false);
		rightGravityParticleInstance.SetActive(false);
	}
	
	private void OnDestroy()
	{
		Destroy(leftBootInstance);
		Destroy(rightBootInstance);
		Destroy(leftGravityParticleInstance);
		Destroy(rightGravityParticleInstance);
	}

	public override void Show()
	{
		leftBootInstance.SetActive(true);
		leftGravityParticleInstance.SetActive(true);
		rightBootInstance.SetActive(true);
		rightGravityParticleInstance.SetActive(true);
	}
	
	public override void Hide()
	{
		leftBootInstance.SetActive(false);
		leftGravityParticleInstance.SetActive(false);
		rightBootInstance.SetActive(false);
		rightGravityParticleInstance.SetActive(false);
	}
	
	public override void Pause()
	{

	}
	
	public override void Unpause()
	{

	}
}
