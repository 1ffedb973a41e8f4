using UnityEngine;

// This behaviour will spawn instances of the MRT
// object based on distance, randomness and the like.

public class MrtSpawner : MonoBehaviour
{
    // The singleton instance
    private static MrtSpawner _instance;

    // Serialized values
    [SerializeField]
    private GameObject mrtPrefab;    // The prefab to instantiate for the MRT

    [SerializeField]
    private float distanceTravel = 96.0f;    // How far from the player the MRT
                                             // will travel before it despawns

    [SerializeField]
    private float minimumSpawnTime = 30f;    // The minimum amount of time before
                                             // the MRT spawns

    [SerializeField]
    private float maximumSpawnTime = 90f;    // The maximum amount of time before
                                             // the MRT spawns

    [SerializeField]
    private float speed = 25f;    // Movement speed of the MRT

    private AudioSource mrtSound;

    // The main instance of the MRT
    private GameObject mrtPrefabInstance;

    // The amount of time before the MRT respawns
    // or when the MRT spawns for the first time
    private float respawnTime;

    private bool isPaused;

    public static MrtSpawner Instance {
      get {
        return _instance;
      }
    }

    private void Awake()
    {
        _instance = this;

        respawnTime = Random.Range(minimumSpawnTime, maximumSpawnTime);

        // Instantiate the main MRT object and make it a child of this one
        mrtPrefabInstance = Instantiate(mrtPrefab, transform.position, Quaternion.identity) as GameObject;
        mrtPrefabInstance.transform.parent = transform;

        mrtSound = mrtPrefabInstance.GetComponent<AudioSource>();

        Reset();
    }

    private void Update()
    {
        if (isPaused)
        {
            return;
        }

        // If the timer has expired and the train is active, move it along
        if (respawnTime <= 0 && mrtPrefabInstance != null && mrtPrefabInstance.activeInHierarchy)
        {
            // Move train according to it's speed attribute
            mrtPrefabInstance.transform.Translate(Vector3.back*speed*Time.deltaTime);

            // Check if the train has reached the minimum distance from the player
            // For the game to be believable, the train should not come close to the
            // player and only pass by at a distance of "distanceTravel" units away

            if (Mathf.Abs(mrtPrefabInstance.transform.localPosition.z) > distanceTravel)
            {
                StopMRT();
            }
        }
        else
        {
            respawnTime -= Time.deltaTime;

            // If the respawn timer has expired, spawn another train
            if (respawnTime <= 0)
            {
                StartMRT();
            }
        }

    }

    private void OnDestroy()
    {
        _instance = null;
    }

    // Starts the train spawning process
    private void StartMRT()
    {
        if (mrtPrefab == null)
        {
            return;
        }

        mrtPrefabInstance.transform.localPosition = Vector3.zero;
        mrtPrefabInstance.SetActive(true);
    }

    // Stops the train spawn process
    private void StopMRT()
    {
        if (mrtPrefabInstance == null)
        {
            return;
        }

        mrtPrefabInstance.SetActive(false);

        // Reset respawn time
        respawnTime = Random.Range(minimumSpawnTime, maximumSpawnTime);
    }

    public void Pause()
    {
        isPaused = true;

        if (mrtSound.gameObject.activeInHierarchy)
        {
            mrtSound.Pause();
        }
    }

    public void Unpause()
    {
        isPaused = false;

        if (mrtSound.gameObject.activeInHierarchy)
        {
            mrtSound.Play();
        }
    }

    public void Reset()
    {
        isPaused = false;

        StartMRT();
        StopMRT();
    }
}
