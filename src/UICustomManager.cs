/*
 * Registry of UICustom components, looked up by type. The manager sets Instance in Awake and each
 * UICustom adds itself in Start, so an instance must already exist when any UICustom starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class UICustomManager : MonoBehaviour
{
	private static UICustomManager _instance;

	private List<UICustom> uiCustomList = new List<UICustom>();

	public static UICustomManager Instance
	{
		get
		{
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;

		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		uiCustomList.Clear();
	}

	#region Managing Methods

	private void Add(UICustom uiCustom)
	{
		uiCustomList.Add(uiCustom);
	}

	private void Remove(UICustom uiCustom)
	{
		if (!uiCustomList.Contains(uiCustom))
		{
			return;
		}

		uiCustomList.Remove(uiCustom);
	}

	public T Get<T>() where T : UICustom
	{
		for (int index = 0; index < uiCustomList.Count; index++)
		{
			// Returns the first registered entry of T or a subclass, in registration order, or
			// null when none matches.
			if (uiCustomList[index] is T)
			{
				return uiCustomList[index] as T;
			}
		}

		return null;
	}

	#endregion

	public abstract class UICustom : MonoBehaviour
	{
		protected virtual void Start()
		{
			// Tell the manager we are exist!
			UICustomManager.Instance.Add(this);
		}

		protected virtual void OnDestroy()
		{
			// The null check covers the case where the manager is destroyed before the component.
			if (UICustomManager.Instance != null)
			{
				UICustomManager.Instance.Remove(this); 
			}
		}
	}
}
