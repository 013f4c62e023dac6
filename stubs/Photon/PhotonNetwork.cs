// Stand-in for Photon PUN classic (PhotonNetwork, PhotonPlayer, Room, ExitGames Hashtable): one client, in process,
// no server; rooms, players and the callbacks (sent by name to the active scripts) live in memory. Its test hooks
// (PrefabRegistry, InstantiateFor, AddRemotePlayer, RemoveRemotePlayer, Reset) are not PUN. See README.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonNetwork
{
    private static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
    private static int lastViewId;

    /// <summary>Stand-in: the prefabs Instantiate finds by name (the player or a test fills it).</summary>
    public static readonly Dictionary<string, GameObject> PrefabRegistry = new Dictionary<string, GameObject>();

    public static bool connected { get; private set; }
    public static bool connectedAndReady { get { return connected; } }
    public static PhotonPlayer player { get; } = new PhotonPlayer { ID = 1, IsLocal = true };
    public static Room room { get; private set; }
    public static PhotonPlayer[] playerList { get { return room == null ? new PhotonPlayer[0] : room.players.ToArray(); } }
    public static NetworkingPeer networkingPeer { get; } = new NetworkingPeer();

    public static bool ConnectUsingSettings(string gameVersion)
    {
        connected = true;
        Broadcast("OnConnectedToMaster");
        return true;
    }

    /// <summary>Joins the named room, creating it when nobody is in it.</summary>
    public static bool JoinRoom(string roomName)
    {
        if (!connected || room != null) return false;
        bool created = !rooms.TryGetValue(roomName, out Room r);
        if (created) rooms[roomName] = r = new Room { name = roomName };
        room = r;
        r.Add(player);
        if (created) Broadcast("OnCreatedRoom");
        Broadcast("OnJoinedRoom");
        return true;
    }

    public static bool LeaveRoom()
    {
        if (room == null) return false;
        Leave(room, player);
        room = null;
        Broadcast("OnLeftRoom");
        return true;
    }

    /// <summary>No lobby is ever joined here.</summary>
    public static void LeaveLobby() { }

    public static void Disconnect()
    {
        if (!connected) return;
        LeaveRoom();
        connected = false;
        Broadcast("OnDisconnectedFromPhoton");
    }

    /// <summary>A local Instantiate of the registered prefab (else a new object of that name), owned by this client.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        return InstantiateFor(player, prefabName, position, rotation);
    }

    /// <summary>Stand-in (player, tests): the object a client's Instantiate makes, as Photon brings it here: owned by that client's player.</summary>
    public static GameObject InstantiateFor(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        GameObject go = PrefabRegistry.TryGetValue(prefabName, out GameObject prefab) ? (GameObject)Engine.Clone(prefab, true) : new GameObject(prefabName);
        go.transform.position = position;
        go.transform.rotation = rotation;
        PhotonView view = go.GetComponent<PhotonView>() ?? go.AddComponent<PhotonView>();
        view.owner = owner;
        view.viewID = owner.ID * 1000 + ++lastViewId;
        Engine.Activate(go);
        foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            Engine.Send(mb, "OnPhotonInstantiate", new PhotonMessageInfo { sender = owner });
        return go;
    }

    public static void LoadLevel(string levelName) { SceneManager.LoadScene(levelName); }

    /// <summary>Stand-in (tests): another client's player joins the named room (default: this client's), created if need be.</summary>
    public static PhotonPlayer AddRemotePlayer(string nickName, string roomName = null)
    {
        Room r = roomName == null ? room : rooms.TryGetValue(roomName, out Room found) ? found : rooms[roomName] = new Room { name = roomName };
        var p = new PhotonPlayer { NickName = nickName, UserId = nickName };
        r.Add(p);
        if (r == room) Broadcast("OnPhotonPlayerConnected", p);
        return p;
    }

    /// <summary>Stand-in (tests): another client's player leaves its room; the master client passes on if it was that one, and the objects he instantiated go.</summary>
    public static void RemoveRemotePlayer(PhotonPlayer p)
    {
        Room r = rooms.Values.FirstOrDefault(x => x.players.Contains(p));
        if (r == null) return;
        PhotonPlayer master = Leave(r, p);
        if (r != room) return;
        Broadcast("OnPhotonPlayerDisconnected", p);
        if (master != null) Broadcast("OnMasterClientSwitched", master);
        foreach (PhotonView view in Engine.AllObjects().Select(go => go.GetComponent<PhotonView>()).Where(v => v != null && v.owner == p).ToList())
            Object.Destroy(view.gameObject);
    }

    /// <summary>Stand-in (tests): forgets connection, rooms and prefabs, without callbacks.</summary>
    public static void Reset()
    {
        connected = false;
        room = null;
        rooms.Clear();
        PrefabRegistry.Clear();
        player.ID = 1;
        player.IsMasterClient = false;
    }

    private static PhotonPlayer Leave(Room r, PhotonPlayer p)
    {
        r.players.Remove(p);
        if (r.players.Count == 0) rooms.Remove(r.name);
        if (!p.IsMasterClient) return null;
        p.IsMasterClient = false;
        PhotonPlayer next = r.players.OrderBy(x => x.ID).FirstOrDefault();
        if (next != null) next.IsMasterClient = true;
        return next;
    }

    /// <summary>Sends a PUN callback by name to every script on an active object that has it.</summary>
    private static void Broadcast(string message, object arg = null)
    {
        foreach (MonoBehaviour mb in Engine.AllObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList())
            Engine.Send(mb, message, arg);
    }
}

public class PhotonPlayer
{
    public string NickName { get; set; } = "";
    public int ID { get; internal set; }
    public bool IsLocal { get; internal set; }
    public bool IsMasterClient { get; internal set; }
    public string UserId { get; set; }
    public string name { get { return NickName; } }
    public override string ToString() { return "#" + ID.ToString("00") + " '" + NickName + "'"; }
}

public class Room
{
    internal string name;
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    private int lastActor;

    public int PlayerCount { get { return players.Count; } }
    public Hashtable CustomProperties { get; } = new Hashtable();

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        foreach (KeyValuePair<object, object> p in propertiesToSet) CustomProperties[p.Key] = p.Value;
    }

    /// <summary>Players get numbers in the order they join; the first is the master client.</summary>
    internal void Add(PhotonPlayer p)
    {
        p.ID = ++lastActor;
        p.IsMasterClient = players.Count == 0;
        players.Add(p);
    }
}

public class NetworkingPeer
{
    public string CloudRegion { get { return "local"; } }
}

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object> { }
}
