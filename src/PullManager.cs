/*
 * Takes an object from the puller registered in pullData for the requested type, places it at the
 * position and activates it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PullManager : MSingleton<PullManager>
{
    public List<PullData> pullData = new List<PullData>();

    public void CreatePulledObject(PullType type, Vector3 position)
    {
        PulledObject pulledObject = pullData.Find(o => o.type == type).puller.GetObject();
        pulledObject.transform.position = position;
        pulledObject.Activate();
    }
}
