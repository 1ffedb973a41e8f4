/*
 * Passes each collision this object enters to GameplayManager.Instance.HandleCollision.
 */
using UnityEngine;

public class CharacterCollisionManager : MonoBehaviour 
{
	private void OnCollisionEnter(Collision collision)
	{
		GameplayManager.Instance.HandleCollision(collision);
	}
}
