/*
 * Keeps named int, float or string game values in one dictionary, reports every Set to
 * OnChangeDataValue as text, and copies the values to and from PlayerPrefs. Each value must be Set
 * before LoadValues runs, because loading only refreshes keys that already exist and picks the
 * PlayerPrefs getter from the type each key currently holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractGameData
{
	private Dictionary<string, object> gameDataDictionary;

	/// <summary>
	/// Called with the key and the new value as a string after every Set; when it is null, nothing
	/// is called.
	/// </summary>
	public Action<string, string> OnChangeDataValue;

	public AbstractGameData()
	{
		gameDataDictionary = new Dictionary<string, object>();
		OnChangeDataValue = null;
	}

	/// <summary>
	/// The key must already exist or the indexer throws; GetInt and GetFloat also need the stored
	/// object to be exactly that type, since unboxing a float as int fails.
	/// </summary>
	public string GetString(string dataName)
	{
		return gameDataDictionary[dataName].ToString();
	}
	public int GetInt(string dataName)
	{
		return (int)gameDataDictionary[dataName];
	}
	public float GetFloat(string dataName)
	{
		return (float)gameDataDictionary[dataName];
	}

	public void SetString(string dataName, string value)
	{
		if (gameDataDictionary.ContainsKey(dataName) && gameDataDictionary[dataName] is string)
			gameDataDictionary[dataName] = value;
		else
			gameDataDictionary.Add(dataName, value);

		if (OnChangeDataValue != null)
			OnChangeDataValue(dataName, value);
	}
	public void SetInt(string dataName, int value)
	{
		if (gameDataDictionary.ContainsKey(dataName) && gameDataDictionary[dataName] is int)
			gameDataDictionary[dataName] = value;
		else
			gameDataDictionary.Add(dataName, value);

		if (OnChangeDataValue != null)
			OnChangeDataValue(dataName, value.ToString());
	}
	public void SetFloat(string dataName, float value)
	{
		if (gameDataDictionary.ContainsKey(dataName) && gameDataDictionary[dataName] is float)
			gameDataDictionary[dataName] = value;
		else
			gameDataDictionary.Add(dataName, value);

		if (OnChangeDataValue != null)
			OnChangeDataValue(dataName, value.ToString());
	}

	/// <summary>
	/// Null values are skipped and anything that is neither int nor float is written through
	/// ToString; the final Save writes all of them to disk together.
	/// </summary>
	public void SaveValues()
	{
		foreach (KeyValuePair<string, object> data in gameDataDictionary)
		{
			if (data.Value == null)
				continue;

			if (data.Value is int)
				PlayerPrefs.SetInt(data.Key, (int)data.Value);
			else if (data.Value is float)
				PlayerPrefs.SetFloat(data.Key, (float)data.Value);
			else
				PlayerPrefs.SetString(data.Key, data.Value.ToString());
		}
		PlayerPrefs.Save();
	}

    /// <summary>
    /// Same type rules as SaveValues but without PlayerPrefs.Save, so the write waits for a later
    /// Save; an unknown key or a null value writes nothing.
    /// </summary>
    public void SaveValue(string key)
    {
        if (!gameDataDictionary.ContainsKey(key))
            return;

        if (gameDataDictionary[key] == null)
            return;
        
        if (gameDataDictionary[key] is int)
            PlayerPrefs.SetInt(key, (int)gameDataDictionary[key]);
        else if (gameDataDictionary[key] is float)
            PlayerPrefs.SetFloat(key, (float)gameDataDictionary[key]);
        else
            PlayerPrefs.SetString(key, gameDataDictionary[key].ToString());
    }

    public void LoadValues()
	{
		// Keys are gathered first because assigning into the dictionary while enumerating it would
		// make the enumerator throw.
		List<string> dataKeyList = new List<string>();
		foreach (KeyValuePair<string, object> data in gameDataDictionary)
		{
			if (data.Value == null || !PlayerPrefs.HasKey(data.Key))
				continue;
			dataKeyList.Add(data.Key);
		}

		for (int i = 0; i < dataKeyList.Count; i++)
		{
			// The held type picks the getter: a key set with SetFloat("Speed", 1f) is reloaded
			// through PlayerPrefs.GetFloat.
			if (gameDataDictionary[dataKeyList[i]] is int)
				gameDataDictionary[dataKeyList[i]] = PlayerPrefs.GetInt(dataKeyList[i]);
			else if (gameDataDictionary[dataKeyList[i]] is float)
				gameDataDictionary[dataKeyList[i]] = PlayerPrefs.GetFloat(dataKeyList[i]);
			else
				gameDataDictionary[dataKeyList[i]] = PlayerPrefs.GetString(dataKeyList[i]);
		}
	}
}
