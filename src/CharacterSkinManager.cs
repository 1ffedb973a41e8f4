/*
 * Chooses and applies a character's skin material and tracks which skin indices are unlocked,
 * storing both under keys prefixed with characterDataName in GameData. Awake reads the unlocked
 * list and the saved index, then loads that skin. The SkinIndex setter swaps the material and
 * saves the index only for unlocked skins. Unlocks are kept as a pipe-joined string, written by
 * UnlockSkin and reread on each enable. The other getters return inspector data for display.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterSkinManager : MonoBehaviour {

	[SerializeField] private string characterDataName = string.Empty;
	[SerializeField] private string[] skinResourceLocations;
	
	[SerializeField] private string characterName;
	[SerializeField] private string characterDescription;
	[SerializeField] private string specialAbility;
	[SerializeField] private string[] costumeDescriptions;
	
	[SerializeField] private int characterPrice;
	[SerializeField] private int[] costumePrices;
	[SerializeField] private int selectionIndex;
	
	[SerializeField] private int characterType;
	[SerializeField] private Renderer characterRenderer;
	private Material skinResourceMaterial;

	private Material skinResourceInstance;

	private int skinIndex;

	private List<int> unlockSkinIndex = new List<int>();
	

	public int SkinIndex
	{
		get { return skinIndex; }
		set { 
			// Out-of-range values are ignored, so stepping past either end leaves the current skin
			// in place.
			if (value >= skinResourceLocations.Length || value < 0)	
				return;

			skinIndex = value;
			LoadSkin(skinResourceLocations[skinIndex]);

			// A locked skin is still loaded onto the renderer, but only an unlocked index is saved
			// for Awake and UpdateSkin to read back.
			if (unlockSkinIndex.Contains(value))
			{
				GameData.Instance.SetInt(characterDataName + "SkinIndex", skinIndex);
				GameData.Instance.SaveValue(characterDataName + "SkinIndex");
			}
		}
	}

	public int SkinCount
	{
		get 
		{
			return skinResourceLocations.Length;
		}
	}

	private void Awake()
	{	
		DeserializeUnlockedSkins();

		skinIndex = GameData.Instance.GetInt(characterDataName + "SkinIndex");
		LoadSkin(skinResourceLocations[skinIndex]);
		
		GameData.Instance.GetString(characterDataName + "UnlockedSkins");
	}

	public void UnlockSkin(int index)
	{
		if (unlockSkinIndex.Contains(index))
			return;

		unlockSkinIndex.Add(index);
		SerializeUnlockedSkins();
	}

	public void UpdateSkin()
	{
		SkinIndex = GameData.Instance.GetInt(characterDataName + "SkinIndex");
	}

	private void OnEnable()
	{
		DeserializeUnlockedSkins();
	}
	
	private void LoadSkin(string skinResourceLocation)
	{
		// The renderer is cleared and the previous copy destroyed before
		// Resources.UnloadUnusedAssets, so the old material is no longer referenced and can be
		// unloaded.
		characterRenderer.material = null;
		if (skinResourceMaterial != null)
		{
			skinResourceMaterial = null;
			Destroy(skinResourceInstance);
			skinResourceInstance = null;
			Resources.UnloadUnusedAssets();
		}

		skinResourceMaterial = Resources.Load("Skins/" + skinResourceLocation) as Material;
		// A copy is assigned, so changes made through the renderer affect the copy and not the
		// loaded asset.
		skinResourceInstance = Instantiate(skinResourceMaterial) as Material;

		characterRenderer.material = skinResourceInstance;
	}

	private void SerializeUnlockedSkins()
	{
		string skinsString = string.Empty;

		// Joins the indices with '|', so [0, 2, 5] is stored as "0|2|5".
		for (int aI = 0; aI < unlockSkinIndex.Count; aI++)
		{
			if (aI == 0)
				skinsString = unlockSkinIndex[aI].ToString();
			else
				skinsString += "|" + unlockSkinIndex[aI].ToString();
		}

		GameData.Instance.SetString(characterDataName + "UnlockedSkins", skinsString);
		GameData.Instance.SaveValue(characterDataName + "UnlockedSkins");
	}

	public void DeserializeUnlockedSkins()
	{
		// Clears first, so repeated calls from Awake and OnEnable replace the list instead of
		// appending to it.
		unlockSkinIndex.Clear();
		string[] skinArr = GameData.Instance.GetString(characterDataName + "UnlockedSkins").Split("|".ToCharArray());

		for (int aI = 0; aI < skinArr.Length; aI++)
		{
			unlockSkinIndex.Add(int.Parse(skinArr[aI]));
		}
	}

	public string GetCharacterName()
	{
		return this.characterName;	
	}

	public string GetCharacterDescription()
	{
		return this.characterDescription;
	}

	public string GetSkinDescription(int index)
	{
		return this.costumeDescriptions[index];
	}

	public int GetCharacterPrice()
	{
		return this.characterPrice;
	}

	public int GetSkinPrice(int index)
	{
		return this.costumePrices[index];
	}
	
	public bool IsUnlockSkin(int index)
	{
		return unlockSkinIndex.Contains(index);
	}

	/// <summary>
	/// With three skins, DisableLeft is true at index 0 and DisableRight is true at index 2.
	/// </summary>
	public bool DisableLeft()
	{
		return SkinIndex <= 0;
	}

	public bool DisableRight()
	{
		return SkinIndex >= skinResourceLocations.Length - 1;
	}

	public int GetSelectionIndex()
	{
		return selectionIndex;
	}

	public string GetAbility()
	{
		return specialAbility;
	}

	public int GetCharacterType()
	{
		return characterType;
	}
}
