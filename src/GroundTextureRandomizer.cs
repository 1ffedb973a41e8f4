/*
 * Assigns a random one of the serialized ground materials to the target renderer on Awake and
 * whenever the object is enabled again.
 */
using UnityEngine;

public class GroundTextureRandomizer : MonoBehaviour {
	[SerializeField] private Material[] groundMaterials;
	[SerializeField] private Renderer targetRenderer;
	
	void Awake() {
		targetRenderer.material = groundMaterials[Random.Range(0, groundMaterials.Length)];
	}

	void OnEnable() {
		targetRenderer.material = groundMaterials[Random.Range(0, groundMaterials.Length)];
	}
}
