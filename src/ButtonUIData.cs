using UnityEngine;

//this will set the label of the object with UIDataManager
public class ButtonUIData : UIDataManager.UIData
{
    //the label that going to change
    [SerializeField]
    private UILabel priceLabel;
    [SerializeField]
    private UIImageButton button;

    public override void ChangeValue(string value)
    {
        priceLabel.text = value;
        button.isEnabled = (!value.Equals("PURCHASED"));
        
    }
}
