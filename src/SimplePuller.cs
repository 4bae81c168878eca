using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of one prefab: an inactive object is free, and new ones are made under the puller when
/// none is. What is still out when a run ends comes back.
/// </summary>
public class SimplePuller : MonoBehaviour
{
    public PulledObject prefab;
    private readonly List<PulledObject> _objects = new List<PulledObject>();

    void Awake()
    {
        QuickCall<OnRunDone>.RegisterListener(OnRunDone);
    }

    void OnDestroy()
    {
        QuickCall<OnRunDone>.RemoveListner(OnRunDone);
    }

    void OnRunDone(OnRunDone o)
    {
        _objects.FindAll(p => p.gameObject.activeSelf).ForEach(p => p.Dectivate());
    }

    public PulledObject GetObject()
    {
        PulledObject pulledObject = _objects.Find(o => !o.gameObject.activeSelf);
        if (pulledObject == null)
        {
            pulledObject = Instantiate(prefab, transform);
            pulledObject.Init(this);
            _objects.Add(pulledObject);
        }
        return pulledObject;
    }

    public void PutObjectBack(PulledObject pulledObject)
    {
        pulledObject.gameObject.SetActive(false);
    }
}
