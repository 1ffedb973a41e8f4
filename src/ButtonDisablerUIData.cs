using UnityEngine;

//	this will enable or disable the button of the object with UIDataManager
public class ButtonDisablerUIData : UIDataManager.UIData
{
    //the button that going to change
    [SerializeField]
    private UIImageButton imageButton;

    public override void ChangeValue(string value)
    {
        int result = 0;
        int.TryParse(value, out result);
        imageButton.isEnabled = result > 0;
    }
}
