/*
 * Keeps a string-keyed registry of objects on a component. Adding an existing name overwrites it,
 * looking up an unknown name returns the type's default, and the registry is emptied when the
 * component is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;


public class SharedObjectInstance : MonoBehaviour
{
    private Dictionary<string, object> objectInstance = new Dictionary<string, object>();

    private void OnDestroy()
    {
        objectInstance.Clear();
    }

    public void AddObjectInstance(string instanceName, object instance)
    {
        if (objectInstance.ContainsKey(instanceName))
        {
            objectInstance[instanceName] = instance;
        }
        else
        {
            objectInstance.Add(instanceName, instance);
        }
    }

    public T GetInstance<T>(string instanceName)
    {
        if (objectInstance.Count == 0 || !objectInstance.ContainsKey(instanceName))
            return default(T);

        // The cast throws if the stored object is not a T.
        return (T)objectInstance[instanceName];
    }
}
