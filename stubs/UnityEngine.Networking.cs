// Stand-in for the engine's networking, the game's server: this one process is host, server and local client at
// once, so a [Command] call runs its body on the same object, as the server would.
using System;
using System.Reflection;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute { }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isLocalPlayer { get; set; }     // set by the host when it spawns the object

        // What the server sends a client that spawns this object: the [SyncVar] fields of the server's copy.
        public void SyncFrom(NetworkBehaviour server)
        {
            foreach (var field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (field.IsDefined(typeof(SyncVarAttribute))) field.SetValue(this, field.GetValue(server));
        }
    }
}
