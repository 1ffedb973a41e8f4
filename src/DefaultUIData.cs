using UnityEngine;
//	this will set the label of the object with UIDataManager
public class DefaultUIData : UIDataManager.UIData
{
    //the label that going to change
    [SerializeField]
    private UILabel label;


    public override void ChangeValue(string value)
    {
        label.text = value;
    }
}
