using UnityEngine;

// This behaviour will disable any audio listeners in 
// the scene that isn't the current attached app listener
// Must disable or else errors

public class AudioListenerDisabler : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {

    }

    private void OnEnable()
    {
        AudioListener appListener = gameObject.GetComponent<AudioListener>();

        if (appListener != null)
        {
            AudioListener[] listeners = (AudioListener[])FindObjectsOfType(typeof(AudioListener));
            Debug.Log("Number of enabled AudioListeners in the scene: " + listeners.Length);

            // Ensure atleast one AudioListener is enabled in the scene
            if (listeners.Length < 1)
            {
                appListener.enabled = true;

                // Retrieve the audio listeners in the scene again to know if
                // the above statement worked
                listeners = (AudioListener[])FindObjectsOfType(typeof(AudioListener));
            }

            if (listeners.Length > 1)
            {
                appListener.enabled = false;
            }
            else
            {
                appListener.enabled = true;
            }
        }
    }
}
