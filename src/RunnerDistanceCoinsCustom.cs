using UnityEngine;

/// <summary>
/// A UI Custom class for displaying runner distance and coins
/// </summary>
public class RunnerDistanceCoinsCustom : UICustomManager.UICustom
{
    [SerializeField]
    private UILabel distance; // The distance label

    [SerializeField]
    private UILabel coins; // The coins label

    public void SetDistance(int distanceValue)
    {
        distance.text = distanceValue.ToString() + "m";
    }

    public void SetCoinCount(int coinValue)
    {
        coins.text = coinValue.ToString();
    }
}
