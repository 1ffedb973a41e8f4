/*
 * Shows either a coin price or a text message on a shop button, from one string. A value that
 * parses as an integer shows the coin icon and price. Any other value shows the message, and a
 * value with a bar separator also picks the equipped or normal sprites.
 */
using UnityEngine;
//	this will set the label of the object with UIDataManager
public class PriceEquipUIData : UIDataManager.UIData
{
    //the label that going to change
    [SerializeField]
    private UILabel priceLabel;

    [SerializeField]
    private GameObject coinIcon;
    [SerializeField]
    private UILabel buttonMessage;

    [SerializeField]
    private UIImageButton button;

    [SerializeField]
    private string buttonPressedEquiped;
    [SerializeField]
    private string buttonPressedNormal;
    [SerializeField]
    private string buttonEquiped;
    [SerializeField]
    private string buttonNormal;

    public override void ChangeValue(string value)
    {
        int result = 0;
        if (int.TryParse(value,out result))
        {
            coinIcon.gameObject.SetActive(true);
            buttonMessage.gameObject.SetActive(false);

            priceLabel.gameObject.SetActive(true);
            // Writes the parsed number, so a value such as 0500 shows as 500.
            priceLabel.text = result.ToString();
        }
        else
        {
            coinIcon.gameObject.SetActive(false);
            priceLabel.gameObject.SetActive(false);
           
            buttonMessage.gameObject.SetActive(true);

            string[] parts = value.Split("|".ToCharArray());
            if (parts.Length>1)
            {
                // The part before the first bar must parse as a boolean; for example,
                // true|EQUIPPED selects the equipped sprites and shows EQUIPPED. Anything after a
                // second bar is ignored.
                bool state = bool.Parse (parts [0]);

                if (state) 
                {
                    button.normalSprite = buttonEquiped;
                    button.hoverSprite = buttonEquiped;
                    button.pressedSprite = buttonPressedEquiped;
                    button.disabledSprite = buttonPressedEquiped;
                    // The button ends enabled in both branches, and the disabled sprite matches
                    // the pressed one.
                    button.isEnabled = false;
                    button.isEnabled = true;
                    
                }
                else 
                {
                    button.normalSprite = buttonNormal;
                    button.hoverSprite = buttonNormal;
                    button.pressedSprite = buttonPressedNormal;
                    button.disabledSprite = buttonPressedNormal;
                    button.isEnabled = false;
                    button.isEnabled = true;
                }

                buttonMessage.text = parts[1];
            }
            else
            {
                buttonMessage.text = value;
            }
        }
    }
}
