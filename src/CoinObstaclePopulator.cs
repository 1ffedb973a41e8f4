/*
 * Lays out a symmetric arc of coins along a jump trajectory over an obstacle and fills it with
 * pooled coin objects. GetCoinPositions samples the arc at fixed forward spacing out from the
 * apex. SpawnCoins places a pooled coin at each of those positions under coinContainer and records
 * it in coinList, and OnDisable hands back the ones still parented there. The arc's shape comes
 * only from the serialized jumpVelocity, gravity, distancePerCoin and forwardVelocity.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Populates the coin obstacle prefabs.
/// </summary>
public class CoinObstaclePopulator : AbstractSegmentObject
{

    /// <summary>
    /// The jump velocity.
    /// </summary>
    [SerializeField]
    private float jumpVelocity;

    /// <summary>
    /// The gravity.
    /// </summary>
    [SerializeField]
    private float  gravity;

    /// <summary>
    /// The distance to spawn the coins.
    /// </summary>
    [SerializeField]
    private float distancePerCoin;

    /// <summary>
    /// The vector representing the forward axis.
    /// </summary>
    [SerializeField]
    private Vector3 forwardVector = Vector3.forward;

    /// <summary>
    /// The forward velocity of the runners.
    /// </summary>
    [SerializeField]
    private float forwardVelocity;

    /// <summary>
    /// Flag that determines if the object is active.
    /// </summary>
    public bool isActive;

    /// <summary>
    /// The coin container.
    /// </summary>
    [SerializeField]
    private Transform coinContainer;

    /// <summary>
    /// The coin list.
    /// </summary>
    private List<GameObject> coinList = new List<GameObject>();

    /// <summary>
    /// Computes the maximum height reachable by the jump.
    /// </summary>
    /// <param name="jumpVelocity">Jump velocity.</param>
    /// <param name="gravity">Gravity.</param>
    private static float MaxHeight(float jumpVelocity, float gravity)
    {
        // Apex height of a jump: v squared over twice the downward acceleration, with gravity
        // expected negative. For example, v = 10 and gravity = -20 give 100 / 40 = 2.5, and a
        // positive gravity makes the result negative.
        return - Mathf.Pow(jumpVelocity, 2) / (2 * gravity);
    }

    /// <summary>
    /// Computes the gravity time displacement.
    /// </summary>
    /// <returns>The time displacement.</returns>
    /// <param name="gravity">Gravity.</param>
    /// <param name="time">Time.</param>
    private static float GravityTimeDisplacement(float gravity, float time)
    {
        // Vertical drop t seconds after the apex, g t squared over two; with gravity = -20 and t =
        // 0.2 it is -0.4.
        return gravity * Mathf.Pow(time, 2) / 2;
    }

    /// <summary>
    /// Spawns the coins.
    /// </summary>
    public void SpawnCoins()
    {
        Vector3[] coinPositions = GetCoinPositions();
        for(int i = 0; i < coinPositions.Length; i++)
        {
            // Any exception while fetching or placing a coin, such as a null object from the pool,
            // skips only that coin, and the loop goes on with the rest.
            try
            {
                GameObject coin = ObjectInstanceManager.Instance.GetObject("POWER_UPS", "Coin");
                coin.transform.parent = coinContainer;
                coin.transform.position = coinPositions[i];
                coin.transform.rotation = Quaternion.identity;
                coinList.Add(coin);
            }
            catch(System.Exception)
            {
                //Do nothing. Cannot find coin pop up.
            }
        }
    }
    
    /// <summary>
    /// Raises the disable event.
    /// </summary>
    void OnDisable()
    {
        // Drains the list from the front; coins that were reparented away from coinContainer, or
        // destroyed, are dropped from the list without being stored back.
        while(coinList.Count > 0 )
        {
            //In some cases the object is being removed before it is stored.
            //Needs manual work.
            if((coinList[0] != null) && (ObjectInstanceManager.Instance != null))
            {
                if(coinList[0].transform.parent == coinContainer)
                {
                    ObjectInstanceManager.Instance.StoreObject("POWER_UPS", coinList[0], 1);
                }
            }
            coinList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Gets a list of the positions set for each coin.
    /// </summary>
    /// <returns>The coin positions.</returns>
    public Vector3[] GetCoinPositions()
    {
        // Time between coins is the time the runner needs to cover distancePerCoin; for example, 2
        // units at speed 10 gives 0.2 s.
        List<Vector3> coinPositionList = new List<Vector3>();
        float time = distancePerCoin / forwardVelocity;

        float coinHeight = MaxHeight(jumpVelocity, gravity);
        int coinCount = 1;
        
        Vector3 padding = Vector3.up * 0.05f;
        
        // The apex coin sits at the container's x and z, and y is replaced by the absolute apex
        // height rather than added to the container's height.
        Vector3 positionCopy = coinContainer.position;
        positionCopy.y = coinHeight;
        coinPositionList.Add(positionCopy + padding);
        // Each step adds a mirrored pair, one ahead of the apex and one behind, so the count is
        // always odd. With apex 2.5, gravity -20 and 0.2 s per coin, step 1 gives 2.1, step 2
        // gives 0.9 and step 3 gives -1.1 and stops, so 5 coins result. If the apex is not above
        // zero, only the apex coin is returned.
        while(coinHeight > 0)
        {
            coinHeight = MaxHeight(jumpVelocity, gravity) + GravityTimeDisplacement(gravity, coinCount * time);
            
            if(coinHeight < 0)
            {
                break;
            }
            
            positionCopy.y =coinHeight;
            coinPositionList.Add(positionCopy + forwardVector * distancePerCoin * coinCount + padding);
            coinPositionList.Add(positionCopy - forwardVector * distancePerCoin * coinCount + padding);

            coinCount++;
        }

        return coinPositionList.ToArray();
    }
}
