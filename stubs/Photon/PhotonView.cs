// A stand-in for Photon PUN's views, players and RPCs (classic API), written for this project from
// its callers. An RPC reaches this client when its target includes it, on the next frame, as
// through a server.
using System;
using UnityEngine;

public class PhotonView : MonoBehaviour
{
    public int viewID;
    /// <summary>0 for a scene view, which the master client owns.</summary>
    public int ownerId;

    public PhotonPlayer owner => ownerId == PhotonNetwork.player.ID || ownerId == 0 && PhotonNetwork.isMasterClient ? PhotonNetwork.player : null;
    public bool isMine => owner != null;

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered || target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient)
            return;
        PhotonNetwork.Later(() =>
        {
            if (this)
                foreach (var component in GetComponents<MonoBehaviour>())
                    PhotonNetwork.Call(component, methodName, true, parameters);
        });
    }
}

public class PhotonPlayer
{
    public int ID { get; }
    public bool IsLocal { get; }
    public string NickName { get; set; }

    public PhotonPlayer(bool isLocal, int actorID, string name)
    {
        IsLocal = isLocal;
        ID = actorID;
        NickName = name;
    }
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public class PhotonStream
{
}

public struct PhotonMessageInfo
{
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}
