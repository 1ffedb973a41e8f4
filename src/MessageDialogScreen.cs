/*
 * Modal dialog in two forms, yes/no with an action or plain OK. While it is shown, registered
 * objects are switched off, and OnDisable switches them back on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MessageDialogScreen : UIScreenManager.UIScreen {
    [SerializeField]
    UILabel label;

    [SerializeField]
    GameObject yesButton;
    [SerializeField]
    GameObject noButton;
    [SerializeField]
    GameObject okButton;

    string textLabel;
    Action action;
    List<GameObject> hideWhenActiveList = new List<GameObject>();

    /// <summary>
    /// Sets up the buttons and text, stores the action for RunAction, hides the registered objects,
    /// then shows the dialog.
    /// </summary>
    public void SetYesNo(string text, Action action) {
        okButton.SetActive(false);
        yesButton.SetActive(true);
        noButton.SetActive(true);

        this.textLabel = text;
        this.label.text = text;
        this.action = action;

        for(int i = 0; i< hideWhenActiveList.Count; i++) {
            hideWhenActiveList[i].SetActive(false);
        }

        Show();
    }

    public void SetOk(string text) {
        okButton.SetActive(true);
        yesButton.SetActive(false);
        noButton.SetActive(false);

        this.textLabel = text;
        this.label.text = text;

        for(int i = 0; i < hideWhenActiveList.Count; i++) {
            hideWhenActiveList[i].SetActive(false);
        }

        Show();
    }

    /// <summary>
    /// Registering the same object twice has no effect.
    /// </summary>
    public void SetDisabledWhenShown(GameObject gobj) {
        if(hideWhenActiveList.Contains(gobj)) return;

        hideWhenActiveList.Add(gobj);
    }

    public void ClearDisabledWhenShown() {
        hideWhenActiveList.Clear();
    }

    /// <summary>
    /// Runs the stored action at most once; it is cleared afterwards, so a second call does
    /// nothing.
    /// </summary>
    public void RunAction() {
        if(action != null) action();
        action = null;
    }

    void OnDisable() {
        for(int i = 0; i < hideWhenActiveList.Count; i++) {
            hideWhenActiveList[i].SetActive(true);
        }
    }
}
