/*
 * Component whose OnEnable is empty, so enabling it has no effect.
 */
using UnityEngine;

public class PlatformSpecificVisibility : MonoBehaviour {
    private void OnEnable() {
    }
}
