/*
 * Loads prefabs from the ObstacleLayout, EnvironmentLayout, Pickable and Obstacle resource folders
 * once and registers them with the base manager under LEVEL_SEGMENT, POWER_UPS and OBSTACLE. It
 * then hands segment IDs, names and weights to the runner segment managers. Either Set method
 * triggers the load.
 */
using UnityEngine;

public class ObjectInstanceManager : AbstractObjectInstanceManager
{
	/// <summary>
	/// Private and set only in LoadFromResources, so Instance stays null until
	/// SetObstacleSelections or SetLevelSelections has run.
	/// </summary>
	private static ObjectInstanceManager _instance = null;
	public static ObjectInstanceManager Instance {
		get { return _instance; }
	}

    GameObject[] obstacleObjectInstance;
	GameObject[] levelObjectInstance;

    private void LoadFromResources()
    {
        // The first call fills both arrays, so the second Set method reuses them without loading
        // again.
        if (obstacleObjectInstance != null && levelObjectInstance != null)
            return;

        // Every asset in these folders must be a GameObject, or this cast throws.
        obstacleObjectInstance = System.Array.ConvertAll(Resources.LoadAll("ObstacleLayout"), item => (GameObject)item);
        for (int k = 0; k < obstacleObjectInstance.Length; k++)
        {
            AddObjectPrefab("LEVEL_SEGMENT", obstacleObjectInstance[k]);
            StoreObject("LEVEL_SEGMENT", GetObject("LEVEL_SEGMENT", obstacleObjectInstance[k].name), 1);
        }


        levelObjectInstance = System.Array.ConvertAll(Resources.LoadAll("EnvironmentLayout"), item => (GameObject)item);
        for (int k = 0; k < levelObjectInstance.Length; k++)
        {
            // Each environment layout gets two GetObject/StoreObject rounds, each obstacle below
            // gets three, and layouts and pickables get one.
            AddObjectPrefab("LEVEL_SEGMENT", levelObjectInstance[k]);
            StoreObject("LEVEL_SEGMENT", GetObject("LEVEL_SEGMENT", levelObjectInstance[k].name), 1);
            StoreObject("LEVEL_SEGMENT", GetObject("LEVEL_SEGMENT", levelObjectInstance[k].name), 1);
        }

        GameObject[] powerUpList = System.Array.ConvertAll(Resources.LoadAll("Pickable"), item => (GameObject)item);
        for (int k = 0; k < powerUpList.Length; k++)
        {
            AddObjectPrefab("POWER_UPS", powerUpList[k]);
            StoreObject("POWER_UPS", GetObject("POWER_UPS", powerUpList[k].name), 1);
        }

        GameObject[] obsList = System.Array.ConvertAll(Resources.LoadAll("Obstacle"), item => (GameObject)item);
        for (int k = 0; k < obsList.Length; k++)
        {
            AddObjectPrefab("OBSTACLE", obsList[k]);
            StoreObject("OBSTACLE", GetObject("OBSTACLE", obsList[k].name), 1);
            StoreObject("OBSTACLE", GetObject("OBSTACLE", obsList[k].name), 1);
            StoreObject("OBSTACLE", GetObject("OBSTACLE", obsList[k].name), 1);
        }

        // Runs 29 more rounds for the name Coin, which is written here rather than taken from the
        // loaded list.
        for (int k = 0; k < 29; k++)
        {
            StoreObject("POWER_UPS", GetObject("POWER_UPS", "Coin"), 5);
        }

        if (_instance == null)
        {
            _instance = this;
        }
    }

    public void SetObstacleSelections(RunnerObstacleSegmentManager runnerObstacleSegmentManager)
    {
        LoadFromResources();
        for (int i = 0; i < obstacleObjectInstance.Length; i++)
        {
            // Every obstacle layout prefab needs an AbstractSegment<int> component, or segment is
            // null and the next line throws.
            AbstractSegment<int> segment = obstacleObjectInstance[i].GetComponent<AbstractSegment<int>>();
            runnerObstacleSegmentManager.AddSegmentNames(segment.SegmentID, segment.name);
        }
    }

    public void SetLevelSelections(RunnerLevelSegmentManager runnerLevelSegmentManager)
	{
		LoadFromResources ();
		for (int i = 0; i < levelObjectInstance.Length; i++) {
			// Environment prefabs must carry LevelSegment, whose probabilityWeight is passed along
			// with the ID and name.
			LevelSegment segment = levelObjectInstance [i].GetComponent<LevelSegment>();
			runnerLevelSegmentManager.AddSegmentNames (segment.SegmentID, segment.name);
            runnerLevelSegmentManager.SetLevelWeights(segment.SegmentID, segment.name, segment.probabilityWeight);
        }
	}

	void OnDestroy()
	{
		_instance = null;
	}
}
