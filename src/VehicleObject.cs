using UnityEngine;

// This is the derived behaviour of the AbstractSegmentObject


public class VehicleObject : AbstractSegmentObject
{
    [SerializeField]
    private CarSwerving carSwervingScript;

    [SerializeField]
    private VehicleMoving vehicleMovingScript;

    [SerializeField]
    private CoinLinePopulator coinLinePopulator;

    [SerializeField]
    private ItemSpawner itemSpawner;
}
