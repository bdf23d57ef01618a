// Stands in for UnityEngine.GameObject.active, the older name of the active state (reads activeSelf, writes through SetActive).
namespace UnityEngine
{
    public sealed partial class GameObject
    {
        public bool active
        {
            get { return activeSelf; }
            set { SetActive(value); }
        }
    }
}
