using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A prefab and how many copies of it to keep; GetNext hands the copies out in turn, inactive
/// until the caller activates them.
/// </summary>
[System.Serializable]
public class ObjectPool
{
    public GameObject Prefab;
    public int Count;

    private List<GameObject> _instances = new List<GameObject>();
    private int _next;

    public GameObject GetNext()
    {
        while (_instances.Count < Count)
        {
            GameObject instance = Object.Instantiate(Prefab);
            instance.SetActive(false);
            _instances.Add(instance);
        }

        GameObject next = _instances[_next];
        _next = (_next + 1) % _instances.Count;
        return next;
    }
}
