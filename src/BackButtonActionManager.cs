/*
 * Keeps a persistent stack of back actions. The Escape key runs the most recently registered
 * action and then ignores Escape for one second. An action stays registered after it runs, and its
 * owner removes it with PopAction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BackButtonActionManager : MonoBehaviour
{
    private static BackButtonActionManager _instance;

    public static BackButtonActionManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private List<Action> backActionStack;
    private bool buttonActive;
    
    private void Awake()
    {
        // Whichever instance runs Awake last becomes Instance, and the object survives scene
        // loads.
        _instance = this;
        DontDestroyOnLoad(this.gameObject);
        backActionStack = new List<Action>();
        buttonActive = true;
    }
    
    private void OnDestroy()
    {
        _instance = null;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && buttonActive)
        {
            ExecuteBackAction();
        }
    }

    private IEnumerator DelayButtonInput()
    {
        buttonActive = false;
        yield return new WaitForSeconds(1f);
        buttonActive = true;
    }

    public void RegisterBackAction(Action backAction)
    {
        // Inserting at index 0 keeps the newest action on top. Duplicates are allowed, and Remove
        // takes out the first match, which is the most recent one.
        backActionStack.Insert(0, backAction);
    }

    public void ExecuteBackAction()
    {
        if (backActionStack.Count == 0) return;
        Action action = backActionStack[0];
        if (action != null)
        {
            action();
        }
        // Direct calls to this method skip the buttonActive check, but they still start the
        // one-second Escape lockout.
        StartCoroutine(DelayButtonInput());
    }

    public void PopAction(Action action)
    {
        if (backActionStack.Count == 0) return;
        backActionStack.Remove(action);
    }
}
