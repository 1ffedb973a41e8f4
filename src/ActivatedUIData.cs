using UnityEngine;

//	this will activate or deactivate an object of the object that has UIDataManager
public class ActivatedUIData : UIDataManager.UIData
{
    //the object that going to be activated
    [SerializeField]
    private GameObject activateObject;

    public override void ChangeValue(string value)
    {
        bool result = false;
        bool.TryParse(value, out result);

        activateObject.SetActive(result);
    }
}
