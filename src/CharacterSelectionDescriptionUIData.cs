using UnityEngine;

//	this will set the character description name of the object that has UIDataManager
public class CharacterSelectionDescriptionUIData : UIDataManager.UIData
{
    //the label that going to change
    [SerializeField]
    private UILabel characterName;
    //the label that going to change
    [SerializeField]
    private UILabel characterDescription;

    //the label that going to change
    [SerializeField]
    private UILabel costumeDescription;

    public override void ChangeValue(string value)
    {
        char[] separators = "|".ToCharArray();

        string[] result = value.Split(separators);
        if (result.Length == 2)
        {
            characterDescription.gameObject.SetActive(true);
            characterName.gameObject.SetActive(true);

            costumeDescription.gameObject.SetActive(false);

            characterName.text = result[0];
            characterDescription.text = result[1];
        }
        else
        {
            characterDescription.gameObject.SetActive(false);
            characterName.gameObject.SetActive(false);

            costumeDescription.gameObject.SetActive(true);
            costumeDescription.text = value;
        }
    }
}
