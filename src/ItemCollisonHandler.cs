/*
 * Keeps each item's child Animation and ParticleSystem in static lists shared by all items, so
 * Pause and Unpause can freeze or resume every item at once. Enabling an item restarts its
 * animation and particles. When a coin enters a magnet area, it records that area as its target,
 * and Update arcs the coin toward it. When an item touches the player, it reports the pickup and
 * hands the object to the object store for coins, or to the item spawner for other items.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemCollisonHandler : MonoBehaviour
{
	/// <summary>
	/// Entries are added in Awake and removed in OnDestroy, and any null entries met during Pause
	/// or Unpause are dropped.
	/// </summary>
	private static List<Animation> itemAnimationList = new List<Animation>();
	private static List<ParticleSystem> itemParticleList = new List<ParticleSystem>();

    private Transform target;
    private Vector3 oldCoinPos;
    private float coinMovementAnim;
	
	public static void Pause()
	{
		for(int i = 0; i < itemAnimationList.Count; i++)
		{
		    // Destroyed Unity objects compare equal to null; stepping i back after RemoveAt keeps
		    // the next element from being skipped.
		    if (itemAnimationList[i] == null) {
		        itemAnimationList.RemoveAt(i);
		        i--;
		    } else {
			    itemAnimationList[i][itemAnimationList[i].clip.name].speed = 0;
		    }
		}	
		
		for(int i = 0; i < itemParticleList.Count; i++)
		{
		    if (itemParticleList[i] == null) {
		        itemParticleList.RemoveAt(i);
		        i--;
		    } else {
			    itemParticleList[i].Pause();
		    }
		}
	}
	
	public static void Unpause()
	{
		for(int i = 0; i < itemAnimationList.Count; i++)
		{
		    if (itemAnimationList[i] == null) {
		        itemAnimationList.RemoveAt(i);
		        i--;
		    } else {
			    itemAnimationList[i][itemAnimationList[i].clip.name].speed = 1;
		    }
		}	
		
		for(int i = 0; i < itemParticleList.Count; i++)
		{
		    if (itemParticleList[i] == null) {
		        itemParticleList.RemoveAt(i);
		        i--;
		    } else {
			    itemParticleList[i].Play();
		    }
		}
	}

	void Awake() {
		itemAnimationList.Add(gameObject.GetComponentInChildren<Animation>());
		var particle = gameObject.GetComponentInChildren<ParticleSystem>();
		if (particle != null) {
			itemParticleList.Add(particle);
		}
	}

	void OnDestroy() {
		itemAnimationList.Remove(gameObject.GetComponentInChildren<Animation>());
		var particle = gameObject.GetComponentInChildren<ParticleSystem>();
		if (particle != null) {
			itemParticleList.Remove(particle);
		}
	}
	
	void OnEnable()
	{
		Animation animation = gameObject.GetComponentInChildren<Animation>();
		animation[animation.clip.name].speed = 1;
		animation.Play();

		ParticleSystem system = gameObject.GetComponentInChildren<ParticleSystem>();
		if(system != null)
		{
			system.Play();
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
        // Only coins follow a magnet; the flight starts from the coin's current position, with
        // progress reset to zero.
        if (other.tag == "MagnetArea" && this.tag == "Coin") {
            this.target = other.gameObject.transform;
            this.oldCoinPos = transform.position;
            this.coinMovementAnim = 0;
        } else if (other.tag == "Player") {
		    GameplayManager.Instance.HandleItemPickup(this.tag);
		    if (this.tag == "Coin") {
                VfxManager.GetInstance().ShowCoinVfx(gameObject.transform.position);
                ObjectInstanceManager.Instance.StoreObject("POWER_UPS", gameObject, 1);
		    } else {
                VfxManager.GetInstance().ShowPowerUpVfx(gameObject.transform.position, other.gameObject.transform);
		        ItemSpawnerManager.Instance.UnspawnItem(gameObject, true);
		    }
		}
	}



    /// <summary>
    /// Clearing the target stops the magnet flight, so a coin that is enabled again stays where it
    /// is placed.
    /// </summary>
    void OnDisable() {
        target = null;
    }

    void Update() {
        if (this.target != null) {
            // Progress grows by 2 per second, so the lerp reaches the target after 0.5 s; the sine
            // term lifts the coin by up to 0.5 units at progress 0.5.
            this.coinMovementAnim += Time.deltaTime*2;
            transform.position = Vector3.Lerp(this.oldCoinPos, this.target.position, this.coinMovementAnim) + Vector3.up*Mathf.Sin(this.coinMovementAnim*Mathf.PI)*0.50f;
        }
    }
}
