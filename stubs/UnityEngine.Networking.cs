// Stand-in for the engine's networking, the game's server: this one process is host, server and local client at
// once, so a [Command] call runs its body on the same object, as the server would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute { public string hook; }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute { }

    public class NetworkBehaviour : MonoBehaviour
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        readonly List<NetworkBehaviour> copies = new List<NetworkBehaviour>();     // the clients' copies of this object

        public bool isLocalPlayer { get; set; }     // set by the host when it spawns the object

        // What the server sends a client that spawns this object: the [SyncVar] fields of the server's copy.
        public void SyncFrom(NetworkBehaviour server)
        {
            server.copies.Add(this);
            foreach (var field in SyncVars()) field.SetValue(this, field.GetValue(server));
        }

        // Run by the engine after each step's FixedUpdate: a changed [SyncVar] goes to each copy, or to the copy's
        // hook, which is to store it.
        internal void SendSyncVars()
        {
            foreach (var copy in copies)
                foreach (var field in SyncVars().Where(f => !Equals(f.GetValue(this), f.GetValue(copy))))
                {
                    var hook = field.GetCustomAttribute<SyncVarAttribute>().hook;
                    if (hook == null) field.SetValue(copy, field.GetValue(this));
                    else GetType().GetMethod(hook, Members).Invoke(copy, new[] { field.GetValue(this) });
                }
        }

        IEnumerable<FieldInfo> SyncVars() => GetType().GetFields(Members).Where(f => f.IsDefined(typeof(SyncVarAttribute)));
    }
}
