// Stand-in for Photon PUN classic's components, script bases and utility scripts (PhotonView with RPCs run in
// process on the [PunRPC] methods of its object, Photon.MonoBehaviour/PunBehaviour, InRoomChat, GameLogic ...):
// plain, in memory. See README.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All }

[AttributeUsage(AttributeTargets.Method)]
public sealed class PunRPC : Attribute { }

public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

public class PhotonStream
{
    private readonly Queue<object> values = new Queue<object>();
    public bool isWriting { get; set; }
    public void SendNext(object obj) { values.Enqueue(obj); }
    public object ReceiveNext() { return values.Dequeue(); }
}

public struct PhotonMessageInfo
{
    public PhotonPlayer sender;
}

public class PhotonView : MonoBehaviour
{
    public int viewID { get; set; }

    /// <summary>The player who instantiated the object; null on a scene object, which the master client controls.</summary>
    public PhotonPlayer owner { get; set; }

    public bool isMine { get { return owner != null ? owner.IsLocal : PhotonNetwork.player.IsMasterClient; } }

    /// <summary>This client is the only one, so every target means the [PunRPC] methods of this object, run now.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        bool found = false;
        foreach (MonoBehaviour mb in gameObject.components.OfType<MonoBehaviour>().ToList())
            foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name != methodName || !m.IsDefined(typeof(PunRPC)) || ps.Length != parameters.Length) continue;
                if (ps.Where((p, i) => parameters[i] == null ? p.ParameterType.IsValueType : !p.ParameterType.IsInstanceOfType(parameters[i])).Any()) continue;
                found = true;
                m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, parameters, null);
            }
        if (!found)
            Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" that takes " + parameters.Length + " argument(s): "
                + string.Join(", ", parameters.Select(p => p == null ? "null" : p.GetType().Name)));
    }
}

public class PhotonAnimatorView : MonoBehaviour { }

public class PhotonTransformView : MonoBehaviour { }

public static class SceneManagerHelper
{
    public static string ActiveSceneName { get { return UnityStandIn.Engine.ActiveScene; } }
}

public class InRoomChat : MonoBehaviour
{
    public List<string> messages = new List<string>();
    public void AddLine(string newLine) { messages.Add(newLine); }
}

public static class GameLogic
{
    public static int playerWhoIsIt;

    /// <summary>Every client learns who is "it"; here this client is the only one.</summary>
    public static void TagPlayer(int playerID) { playerWhoIsIt = playerID; }
}

public class ThirdPersonController : MonoBehaviour { }

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }

    /// <summary>Declares no callbacks: scripts write them as plain methods, which the stand-in calls by name.</summary>
    public class PunBehaviour : MonoBehaviour { }
}
