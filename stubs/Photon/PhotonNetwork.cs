// A stand-in for Photon PUN (classic API), written for this project from its callers. One client,
// alone in its room: connecting and creating rooms succeed locally, a random join finds no room,
// and PUN's callbacks are called by name on every active MonoBehaviour on a later frame.
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
    static readonly Queue<(int frame, System.Action action)> _later = new Queue<(int, System.Action)>();
    static readonly List<GameObject> _instantiated = new List<GameObject>();
    static PhotonRunner _runner;
    static int _lastViewID;

    public static PhotonPlayer player { get; private set; }
    public static Room room { get; private set; }
    public static bool connected { get; private set; }
    public static bool inRoom => room != null;
    public static bool isMasterClient => inRoom;
    public static PhotonPlayer[] playerList => inRoom ? new[] { player } : new PhotonPlayer[0];

    public static string playerName
    {
        get { return player.NickName; }
        set { player.NickName = value; }
    }

    static PhotonNetwork()
    {
        Host.Resetting += Clear;
        Clear();
    }

    static void Clear()
    {
        player = new PhotonPlayer(true, 1, "");
        room = null;
        connected = false;
        _lastViewID = 0;
        _instantiated.Clear();
        _later.Clear();
        _runner = null;
    }

    public static bool ConnectUsingSettings(string version)
    {
        if (connected)
            return false;
        Later(() => { connected = true; Raise("OnConnectedToMaster"); });
        return true;
    }

    public static bool JoinRandomRoom()
    {
        // Every random join fails here, even after CreateRoom has made a room, whereas PUN joins
        // an open matching room when the server has one.
        Later(() => Raise("OnPhotonRandomJoinFailed", (object)new object[] { (short)32760, "No match found" }));
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        Later(() =>
        {
            // The room name, MaxPlayers and the lobby are ignored here: the room keeps only its
            // custom properties and never holds anyone but this client.
            room = new Room(roomOptions);
            Raise("OnCreatedRoom");
            Raise("OnJoinedRoom");
        });
        return true;
    }

    public static bool LeaveRoom()
    {
        Later(() =>
        {
            foreach (var go in _instantiated)
                if (go)
                    Object.Destroy(go);
            _instantiated.Clear();
            room = null;
            Raise("OnLeftRoom");
        });
        return true;
    }

    /// <summary>The prefab's view gets the new ID and owner first, so the copy has them from Awake on.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        // The group argument is ignored here, while PUN uses it as the interest group of the new
        // view.
        var prefab = Resources.Load<GameObject>(prefabName);
        var view = prefab.GetComponent<PhotonView>();
        if (!view)
            view = prefab.AddComponent<PhotonView>();
        view.viewID = ++_lastViewID;
        view.ownerId = player.ID;
        var go = Object.Instantiate(prefab, position, rotation);
        _instantiated.Add(go);
        return go;
    }

    public static void Destroy(GameObject targetGo)
    {
        Object.Destroy(targetGo);
    }

    internal static void Later(System.Action action)
    {
        if (!_runner)
            _runner = new GameObject("PhotonRunner").AddComponent<PhotonRunner>();
        _later.Enqueue((Time.frameCount, action));
    }

    internal static void RunDue()
    {
        while (_later.Count > 0 && _later.Peek().frame < Time.frameCount)
            _later.Dequeue().action();
    }

    static void Raise(string methodName, params object[] args)
    {
        foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            Call(behaviour, methodName, false, args);
    }

    /// <summary>Runs the named method, private ones too, of the most derived class that has it.</summary>
    internal static void Call(MonoBehaviour target, string methodName, bool rpc, object[] args)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
            foreach (var method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (method.Name == methodName && (!rpc || method.IsDefined(typeof(PunRPC), true)))
                {
                    method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
                    return;
                }
    }
}

class PhotonRunner : MonoBehaviour
{
    void Update()
    {
        PhotonNetwork.RunDue();
    }
}

public class Room
{
    public Hashtable CustomProperties { get; }
    public int PlayerCount => PhotonNetwork.playerList.Length;

    internal Room(RoomOptions options)
    {
        CustomProperties = options.CustomRoomProperties ?? new Hashtable();
    }
}

public class RoomOptions
{
    public byte MaxPlayers;
    public Hashtable CustomRoomProperties;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { return TryGetValue(key, out var value) ? value : null; }
            set { base[key] = value; }
        }
    }
}
