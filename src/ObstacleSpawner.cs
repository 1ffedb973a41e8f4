/*
 * Borrows an obstacle of the class named in obstacleClass from ObjectInstanceManager whenever this
 * spawner is enabled, and returns it when disabled. The async callback parents the obstacle here
 * at zero local position and rotation. It then uses the flags to decide which optional child
 * behaviours to start.
 */
using UnityEngine;
public class ObstacleSpawner : MonoBehaviour
{
    public string obstacleClass;
    public bool isMoving;
    public bool isSwerving;
    public bool hasCoins;
    public bool hasPowerUps;

    private GameObject objectInstance;

    private void OnEnable()
    {
        if (ObjectInstanceManager.Instance == null)
        {
            return;
        }

        ObjectInstanceManager.Instance.GetObjectAsync("OBSTACLE", obstacleClass, (obstacleObject) =>
        {
            objectInstance = obstacleObject;

            objectInstance.transform.parent = transform;
            objectInstance.transform.localPosition = Vector3.zero;
            objectInstance.transform.localRotation = Quaternion.identity;

            CoinLinePopulator coinLinePopulator = objectInstance.GetComponentInChildren<CoinLinePopulator>();
            VehicleMoving vehicleMoving = objectInstance.GetComponentInChildren<VehicleMoving>();
            CarSwerving carSwerving = objectInstance.GetComponentInChildren<CarSwerving>();
            CoinObstaclePopulator coinPop = objectInstance.GetComponentInChildren<CoinObstaclePopulator>();
            ItemSpawner itemSpawner = objectInstance.GetComponentInChildren<ItemSpawner>();

            // Each behaviour starts only when the obstacle has that component, searched from the
            // obstacle root down, and its matching flag is set; hasCoins drives both coin
            // populators.
            if (coinLinePopulator != null && hasCoins)
            {
                coinLinePopulator.SpawnCoins();
            }
            if (coinPop != null && hasCoins)
            {
                coinPop.SpawnCoins();
            }
            if (itemSpawner != null && hasPowerUps)
            {
                itemSpawner.SpawnItem();
            }
            if (vehicleMoving != null && isMoving)
            {
                vehicleMoving.SetMoving();
            }
            if (carSwerving != null && isSwerving)
            {
                carSwerving.SetSwerving();
            }
        });
    }

    private void OnDisable()
    {
        // The object goes back to the pool only while it is still parented here; the reference is
        // cleared in either case.
        if (ObjectInstanceManager.Instance != null && objectInstance != null && objectInstance.transform.parent == transform)
        {
            ObjectInstanceManager.Instance.StoreObject("OBSTACLE", objectInstance, 1);
        }
        objectInstance = null;
    }
}
