/*
 * Lazily created singleton that forwards GameData value changes to UIDataManager under mapped UI
 * keys. Its constructor assigns GameData's OnChangeDataValue, replacing any handler set before.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameDataUIDataBridge
{
	private static GameDataUIDataBridge _instance = null;

	public static GameDataUIDataBridge Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameDataUIDataBridge();

			}

			return _instance;
		}
	}

	private Dictionary<string, string> gameDataUIDataDict;


	private GameDataUIDataBridge()
	{
		GameData.Instance.OnChangeDataValue = OnChangeDataValue;
		gameDataUIDataDict = new Dictionary<string, string>();
	}
	
	private void OnChangeDataValue(string name, string value)
	{
		// Changes to unwatched keys, or changes made while no UIDataManager exists, are dropped.
		if (!gameDataUIDataDict.ContainsKey(name) || UIDataManager.Instance == null)
		{
			return;
		}

		UIDataManager.Instance.ChangeValue(gameDataUIDataDict[name], value);
	}
	
	public void AddWatch(string gameDataKey, string uiDataKey)
	{
		// A key watched twice keeps its first UI key; a new watch pushes the current value at
		// once.
		if (gameDataUIDataDict.ContainsKey(gameDataKey))
		{
			return;
		}

		gameDataUIDataDict.Add(gameDataKey, uiDataKey);

		if (UIDataManager.Instance != null)
		{
			UIDataManager.Instance.ChangeValue(uiDataKey, GameData.Instance.GetString(gameDataKey));
		}
	}
}
