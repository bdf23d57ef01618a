// Stands in for UnityEngine.GameObject.active, Unity's older name for the object's own active
// state (activeSelf; setting it is SetActive). The stand-in keeps that state in a private field of
// the same name, so the property is given here as an extension member.
namespace UnityEngine
{
    public static class GameObjectActiveExtensions
    {
        extension(GameObject gameObject)
        {
            public bool active
            {
                get { return gameObject.activeSelf; }
                set { gameObject.SetActive(value); }
            }
        }
    }
}
