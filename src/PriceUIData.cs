/*
 * Sets a shop button from one string. An integer such as 250 shows the coin icon and price and
 * enables the button, while any other text, for example PURCHASED, is shown as a message and
 * disables the button.
 */
using UnityEngine;
//	this will set the label of the object with UIDataManager
public class PriceUIData : UIDataManager.UIData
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
    public override void ChangeValue(string value)
    {
        int result = 0;
        if (int.TryParse(value,out result))
        {
            coinIcon.gameObject.SetActive(true);
            buttonMessage.gameObject.SetActive(false);

            priceLabel.gameObject.SetActive(true);
            // Uses the parsed number, so leading zeros are dropped.
            priceLabel.text = result.ToString();

            button.isEnabled = true;
        }
        else
        {
            coinIcon.gameObject.SetActive(false);
            priceLabel.gameObject.SetActive(false);
           
            buttonMessage.gameObject.SetActive(true);
            buttonMessage.text = value;

            button.isEnabled = false;
        }
    }
}
