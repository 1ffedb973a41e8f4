using UnityEngine;

//	this will set the upgrade indicators of the object with UIDataManager
public class UpgradeUIData : UIDataManager.UIData
{
    //the upgrade indicators that going to change
    [SerializeField]
    private GameObject[] upgradeIndex;

    public override void ChangeValue(string value)
    {
        int result = 0;
        int.TryParse(value, out result);

        // Activate the amount indicated
        for(int i = 0; i < result; ++i)
        {
            upgradeIndex[i].SetActive(true);
        }

        // Deactivate the rest
        for(int i = result; i < upgradeIndex.Length; ++i)
        {
            upgradeIndex[i].SetActive(false);
        }
    }
}
