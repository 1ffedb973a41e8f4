/*
 * Plain screen that keeps the base UIScreen behavior unchanged.
 */
using UnityEngine;

public class DefaultUIScreen : UIScreenManager.UIScreen {
}
