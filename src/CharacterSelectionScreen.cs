/*
 * Lets the player browse character prefabs and their costumes, buy them with coins, and store the
 * chosen character. OnEnable creates an instance of each prefab under the container in a row, one
 * unit apart, and places the swipe camera on the saved character. The arrow buttons then pan the
 * camera one slot at a time through PanCamera, which moves selectedCharacterIndex when the pan
 * ends. UpdateDescription is the refresh point: each successful selection, toggle or purchase
 * calls it to rewrite the labels, lock sprite and arrows. OnDisable destroys the instances, so
 * each opening rebuilds them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CharacterSelectionScreen : UIScreenManager.UIScreen {
    [SerializeField]
    string characterDataResources;

    [SerializeField]
    Transform container;

    [SerializeField]
    Camera swipeCamera;

    /// <summary>
    /// Prefabs loaded from the Resources folder named by characterDataResources; kept only while
    /// the screen is enabled, since OnDisable nulls it and the next OnEnable loads them again.
    /// </summary>
    GameObject[] objectResources;
    /// <summary>
    /// Live copies of the prefabs, stored by each prefab's selection index rather than by load
    /// order; skinManagers uses the same indexing.
    /// </summary>
    GameObject[] objectInstances;

    CharacterSkinManager[] skinManagers;

    //variable for Assignment
    int selectedCharacterIndex = -1;
    /// <summary>
    /// True while the arrows and buy button act on characters, false while they act on the current
    /// character's costumes.
    /// </summary>
    bool isCharacterSelection = true;
    /// <summary>
    /// Set for the length of a PanCamera run; blocks further pans and BuySelectCharacter so the
    /// index cannot change mid-pan.
    /// </summary>
    bool isSwiping = false;
    /// <summary>
    /// True only while OnEnable runs UpdateDescription, so opening the screen does not set
    /// ApplicationMain.hasAction.
    /// </summary>
    bool isInit = true;

    [SerializeField]
    UISprite lockSprite;

    [SerializeField]
    UISprite buttonLeft;
    [SerializeField]
    UISprite buttonRight;

    [SerializeField]
    UIToggle costumeToggle;
    [SerializeField]
    UIToggle characterToggle;

    //animator for preview
    Animator currentCharacterAnimator;

    /// <summary>
    /// Clears hasAction on entry; after setup, UpdateDescription sets it again whenever an unlocked
    /// item is shown.
    /// </summary>
    void OnEnable() {
        if(ApplicationMain.Instance != null) {
            ApplicationMain.Instance.hasAction = false;
        }

        isInit = true;
        if(objectResources == null) {
            objectResources = Array.ConvertAll<UnityEngine.Object, UnityEngine.GameObject>(
                                                                    Resources.LoadAll(characterDataResources),
                                                                    item => (UnityEngine.GameObject)item);
        }

        objectInstances = new GameObject[objectResources.Length];
        skinManagers = new CharacterSkinManager[objectResources.Length];

        for(int i =0; i<objectInstances.Length; i++) {
            GameObject instance = (GameObject) Instantiate(objectResources[i]);

            // The slot comes from the prefab's selection index, not from i, so load order does not
            // matter; the indices must be distinct and within 0 to Length-1, or a slot is
            // overwritten or the write throws.
            int index = instance.GetComponent<CharacterSkinManager>().GetSelectionIndex();

            objectInstances[index] = instance;

            objectInstances[index].transform.parent = container;
            objectInstances[index].name = objectResources[i].name;
            // The character at index 3 sits at local x = -3, one unit per slot along the
            // container.
            objectInstances[index].transform.localPosition = Vector3.zero + Vector3.left * index;
            objectInstances[index].transform.localRotation = Quaternion.identity;

            // The whole instance hierarchy takes the container's layer.
            ChangeLayer(objectInstances[index].transform, container.gameObject.layer);

            skinManagers[index] = objectInstances[index].GetComponent<CharacterSkinManager>();

            //Play animations

            skinManagers[index].GetComponent<Animator>().SetInteger("CharacterType", skinManagers[index].GetCharacterType());
            skinManagers[index].GetComponent<Animator>().SetTrigger("CostumeIdle");

            // The saved character becomes the starting selection: the camera's local x is set to
            // its index (index 2 gives x = 2), and its Animator becomes the preview animator.
            if(skinManagers[index].GetCharacterName() == GameData.Instance.GetString("SelectedCharacter")) {
                selectedCharacterIndex = index;

                swipeCamera.transform.localPosition = Vector3.zero + Vector3.right * index;

                currentCharacterAnimator = skinManagers[selectedCharacterIndex].GetComponent<Animator>();
            }
        }

        characterToggle.value = true;

        UpdateDescription();

        // From here on, UpdateDescription may set hasAction.
        isInit = false;

        // Delay Camera Enable
        if(!swipeCamera.enabled) StartCoroutine(DelayEnableCamera());

        // Registers the swipe camera with the message dialog, which turns it off while a dialog is
        // shown and back on when the dialog closes; OnDisable clears this registration.
        if(UIScreenManager.Instance != null)
            UIScreenManager.Instance.Get<MessageDialogScreen>("MessageDialog").SetDisabledWhenShown(swipeCamera.gameObject);
    }

    /// <summary>
    /// Recursively sets the layer on parent and every descendant, because setting a GameObject's
    /// layer does not change its children.
    /// </summary>
    void ChangeLayer(Transform parent, int layer) {
        parent.gameObject.layer = layer;
        foreach(Transform child in parent) {
            ChangeLayer(child, layer);
        }
    }

    /// <summary>
    /// Enables the swipe camera two frames after OnEnable starts it, and OnEnable starts it only if
    /// the camera was off.
    /// </summary>
    IEnumerator DelayEnableCamera() {
        yield return null;

        yield return null;

        swipeCamera.enabled = true;
    }

    /// <summary>
    /// Destroys each instance and drops all three arrays, so the next OnEnable reloads the prefabs
    /// and rebuilds everything; the loop relies on the arrays having the equal lengths OnEnable
    /// gives them.
    /// </summary>
    void OnDisable() {
        for(int i=0; i<objectInstances.Length; i++) {
            Destroy(objectInstances[i]);
            skinManagers[i] = null;
            objectResources[i] = null;
            objectInstances[i] = null;
        }

        skinManagers = null;
        objectResources = null;
        objectInstances = null;

        if(UIScreenManager.Instance != null)
            UIScreenManager.Instance.Get<MessageDialogScreen>("MessageDialog").ClearDisabledWhenShown();
    }

    /// <summary>
    /// Rewrites UI data keys and widget visibility from the current selection. Character mode shows
    /// name and description, the price or UNLOCKED, the lock sprite, and arrows limited to the list
    /// ends. Costume mode shows the current skin's description and price, and arrows driven by
    /// DisableLeft and DisableRight.
    /// </summary>
    void UpdateDescription() {
        if(isCharacterSelection) {
            costumeToggle.gameObject.SetActive(skinManagers[selectedCharacterIndex].SkinCount > 1);

            currentCharacterAnimator = skinManagers[selectedCharacterIndex].GetComponent<Animator>();

            // Published as one string, name|description, under the CharacterSelection key.
            UIDataManager.Instance.ChangeValue("CharacterSelection", skinManagers[selectedCharacterIndex].GetCharacterName()
                                                                    + "|" + skinManagers[selectedCharacterIndex].GetCharacterDescription());

            // Unlock state is looked up by the instance name, which OnEnable copied from the
            // prefab name.
            if(GameData.Instance.IsUnlockedCharacter(objectInstances[selectedCharacterIndex].name)) {
                //Unlocked
                UIDataManager.Instance.ChangeValue("CharacterPrice", "UNLOCKED");

                lockSprite.gameObject.SetActive(false);

                //set skin toggle active
                costumeToggle.gameObject.SetActive(skinManagers[selectedCharacterIndex].SkinCount > 1);

                // Showing an unlocked character after setup flags an action, which
                // MainMenuScreen.Show answers with an interstitial.
                if(ApplicationMain.Instance != null && !isInit) {
                    ApplicationMain.Instance.hasAction = true;
                }

            } else {
                UIDataManager.Instance.ChangeValue("CharacterPrice", skinManagers[selectedCharacterIndex].GetCharacterPrice().ToString());
                lockSprite.gameObject.SetActive(true);

                //set skin toggle active
                costumeToggle.gameObject.SetActive(false);
            }

            // With 4 characters, index 0 hides the left arrow and index 3 hides the right one.
            buttonLeft.gameObject.SetActive(selectedCharacterIndex > 0);
            buttonRight.gameObject.SetActive(selectedCharacterIndex < skinManagers.Length - 1);
        } else {
            UIDataManager.Instance.ChangeValue("CharacterSelection", skinManagers[selectedCharacterIndex].GetSkinDescription(skinManagers[selectedCharacterIndex].SkinIndex));

            if(skinManagers[selectedCharacterIndex].IsUnlockSkin(skinManagers[selectedCharacterIndex].SkinIndex)) {
                UIDataManager.Instance.ChangeValue("CharacterPrice", "UNLOCKED");

                //Play Appropriate Animation on Selected Character
                currentCharacterAnimator.SetTrigger("CostumeLook");

                lockSprite.gameObject.SetActive(false);

                if(ApplicationMain.Instance != null && !isInit) {
                    ApplicationMain.Instance.hasAction = true;
                }
            } else {
                UIDataManager.Instance.ChangeValue("CharacterPrice", skinManagers[selectedCharacterIndex].GetSkinPrice(skinManagers[selectedCharacterIndex].SkinIndex).ToString());
                lockSprite.gameObject.SetActive(true);
            }

            //Check if arrows to be show for costumes
            buttonLeft.gameObject.SetActive(!skinManagers[selectedCharacterIndex].DisableLeft());
            buttonRight.gameObject.SetActive(!skinManagers[selectedCharacterIndex].DisableRight());
        }
    }

    /// <summary>
    /// Slides the camera one slot left (-1) or right (+1), then commits the new index. Progress
    /// grows by deltaTime*5 per frame and is clamped to 1, so at 60 fps it advances about 0.083 per
    /// frame and finishes after roughly 12 frames, about 0.2 s.
    /// </summary>
    IEnumerator PanCamera(float direction) {
        Vector3 oldPosition = swipeCamera.transform.localPosition;
        Vector3 targetPosition = swipeCamera.transform.localPosition + Vector3.right * direction;
        float panProgress = 0f;

        isSwiping = true;
        do {
            panProgress = Mathf.Clamp(panProgress + (Time.deltaTime * 5f), 0f, 1f);
            swipeCamera.transform.localPosition = Vector3.Slerp(oldPosition, targetPosition, (panProgress));
            yield return null;
        } while(panProgress < 1f);

        isSwiping = false;

        // The index changes only after the pan finishes; CeilToInt leaves -1 and 1 unchanged.
        selectedCharacterIndex += Mathf.CeilToInt(direction);

        // Arriving on an unlocked character selects and saves it at once; a locked one is only
        // previewed until it is bought.
        if(GameData.Instance.IsUnlockedCharacter(skinManagers[selectedCharacterIndex].GetCharacterName())) {
            SelectCharacter();
        }

        //update description
        UpdateDescription();
    }

    /// <summary>
    /// Saves the current character as SelectedCharacter and syncs the skill. A character with an
    /// ability forces that skill and locks it. One without an ability unlocks the skill, resetting
    /// it to None only if it had been locked.
    /// </summary>
    void SelectCharacter() {
        GameData.Instance.SetString("SelectedCharacter", skinManagers[selectedCharacterIndex].GetCharacterName());
        GameData.Instance.SaveValue("SelectedCharacter");

        if(string.IsNullOrEmpty(skinManagers[selectedCharacterIndex].GetAbility())) {
            if(GameData.Instance.IsLockedSkill()) {
                GameData.Instance.SetSkill("None");
            }
            GameData.Instance.SetLockedSkill(false);
        } else {
            GameData.Instance.SetSkill(skinManagers[selectedCharacterIndex].GetAbility());
            GameData.Instance.SetLockedSkill(true);
        }
    }

    #region public functions

    /// <summary>
    /// Toggle callback: a checked toggle (UIToggle.current.value true) switches to costume mode and
    /// an unchecked one back to character mode; the skin manager is refreshed afterwards.
    /// </summary>
    public void ToggleCharacterSkinSelection() {
        isCharacterSelection = !UIToggle.current.value;
        UpdateDescription();

        skinManagers[selectedCharacterIndex].UpdateSkin();
    }

    public void ButtonLeft() {
        if(isCharacterSelection)
            SelectCharacterLeft();
        else
            SelectCostumeLeft();
    }

    public void ButtonRight() {
        if(isCharacterSelection)
            SelectCharacterRight();
        else
            SelectCostumeRight();
    }

    public void BuyButton() {
        if(isCharacterSelection)
            BuyCharacter();
        else
            BuyCostume();
    }

    public void InviteFriends() {
        if(FacebookGameHandler.Instance != null) {
            FacebookGameHandler.Instance.InviteFriends();
        }
    }
    #endregion

    #region Internal Selection functions

    /// <summary>
    /// Costume arrows step SkinIndex by one with no bounds check here; the range is kept by
    /// UpdateDescription hiding the arrows through DisableLeft and DisableRight.
    /// </summary>
    void SelectCostumeLeft() {
        skinManagers[selectedCharacterIndex].SkinIndex--;
        UpdateDescription();
    }

    void SelectCostumeRight() {
        skinManagers[selectedCharacterIndex].SkinIndex++;
        UpdateDescription();
    }

    void SelectCharacterLeft() {
        // Ignored at the first slot or during a pan, so the index never goes below zero and pans
        // never overlap.
        if(selectedCharacterIndex <= 0 || isSwiping) return;

        StartCoroutine(PanCamera(-1));
    }
    void SelectCharacterRight() {
        if(selectedCharacterIndex >= skinManagers.Length - 1 || isSwiping) return;

        StartCoroutine(PanCamera(1));
    }

    #endregion

    #region Global Selection functions
    /// <summary>
    /// Same dispatch as BuyButton, but ignored while a pan runs, because selectedCharacterIndex
    /// does not yet match the slot on screen.
    /// </summary>
    public void BuySelectCharacter() {
        if(isSwiping) return;

        if(isCharacterSelection)
            BuyCharacter();
        else
            BuyCostume();
    }

    /// <summary>
    /// Buys the current skin if coins cover its price and it is still locked: deducts the coins,
    /// unlocks the skin, logs the event and refreshes. Otherwise the not-enough-coins dialog is
    /// shown.
    /// </summary>
    private void BuyCostume() {
        if(GameData.Instance.CoinsCount >= skinManagers[selectedCharacterIndex].GetSkinPrice(skinManagers[selectedCharacterIndex].SkinIndex)
                    && !skinManagers[selectedCharacterIndex].IsUnlockSkin(skinManagers[selectedCharacterIndex].SkinIndex)) {

            GameData.Instance.SubCoins(skinManagers[selectedCharacterIndex].GetSkinPrice(skinManagers[selectedCharacterIndex].SkinIndex));
            skinManagers[selectedCharacterIndex].UnlockSkin(skinManagers[selectedCharacterIndex].SkinIndex);
            skinManagers[selectedCharacterIndex].SkinIndex = skinManagers[selectedCharacterIndex].SkinIndex;

            // The event name is purchase-character-<lowercased character name>-<key made from the
            // skin description>.
            TSPlugin.Instance.LogEvent("purchase-character-" + skinManagers[selectedCharacterIndex].GetCharacterName().ToLower() 
                + "-" + TSManilaRush.ConvertToKey(skinManagers[selectedCharacterIndex].GetSkinDescription(skinManagers[selectedCharacterIndex].SkinIndex)));

            UpdateDescription();
        } else {
            ShowNotEnoughCoins();
        }
    }

    /// <summary>
    /// Buys the current character if coins cover the price and it is not yet unlocked, then selects
    /// it at once; otherwise it offers the coin store.
    /// </summary>
    private void BuyCharacter() {
        if(GameData.Instance.CoinsCount >= skinManagers[selectedCharacterIndex].GetCharacterPrice()
            && !GameData.Instance.IsUnlockedCharacter(objectInstances[selectedCharacterIndex].name)) {

            GameData.Instance.SubCoins(skinManagers[selectedCharacterIndex].GetCharacterPrice());

            // Unlocks are recorded under the instance name, the same key UpdateDescription checks.
            GameData.Instance.AddUnlockedCharacter(objectInstances[selectedCharacterIndex].name);

            SelectCharacter();

            TSPlugin.Instance.LogEvent("purchase-character-" + skinManagers[selectedCharacterIndex].GetCharacterName().ToLower());

            UpdateDescription();
        } else {
            ShowNotEnoughCoins();
        }
    }

    #endregion

    /// <summary>
    /// Yes/no prompt whose yes action opens the PurchaseCoins screen.
    /// </summary>
    private void ShowNotEnoughCoins() {
        UIScreenManager.Instance.Get<MessageDialogScreen>("MessageDialog").SetYesNo("Not enough coins. Do you want to go to purchase more coins?", () => {
            UIScreenManager.Instance.Show("PurchaseCoins");
        });
    }

    #region Android

    public override void OnBack() {
		base.OnBack();
    }

    #endregion
}
