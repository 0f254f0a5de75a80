// Stand-in for the Unity engine (UnityEngine): legacy networking NetworkView (RPC to the same-named object, or the same view id, on the peer).
namespace UnityEngine
{
    public struct NetworkViewID
    {
        internal int m_owner;
        internal int m_id;

        internal NetworkViewID(int owner, int id)
        {
            m_owner = owner;
            m_id = id;
        }

        public static NetworkViewID unassigned { get { return new NetworkViewID(); } }
        public bool isMine { get { return m_owner == Network.player.m_index; } }

        public static bool operator ==(NetworkViewID a, NetworkViewID b)
        {
            return a.m_owner == b.m_owner && a.m_id == b.m_id;
        }

        public static bool operator !=(NetworkViewID a, NetworkViewID b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is NetworkViewID && this == (NetworkViewID)other;
        }

        public override int GetHashCode()
        {
            return m_owner * 7919 + m_id;
        }

        public override string ToString()
        {
            return "ViewID " + m_owner + " " + m_id;
        }
    }

    public class NetworkView : Behaviour
    {
        // Unassigned = a scene view, owned by the server: matched by the first script on its GameObject (the same scene
        // object on both peers, whatever the game renames it to), else by the object's name.
        public NetworkViewID viewID { get; set; }

        public bool isMine
        {
            get { return viewID == NetworkViewID.unassigned ? !Network.isClient : viewID.isMine; }
        }

        internal string Key
        {
            get
            {
                if (viewID != NetworkViewID.unassigned)
                {
                    return "id:" + viewID.m_owner + "/" + viewID.m_id;
                }
                Component script = gameObject.GetStrictComponent(typeof(MonoBehaviour));
                return script ? "script:" + script.GetType().Name : "name:" + gameObject.name;
            }
        }

        public void RPC(string name, RPCMode mode, params object[] args)
        {
            Network.SendRpc(this, name, args);
        }
    }

    public partial class Component
    {
        public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
    }

    public partial class GameObject
    {
        public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
    }
}
