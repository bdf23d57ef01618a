/*
 * Lazily creates one hidden GameObject carrying this component, so plain classes can start and
 * stop coroutines through the shared instance.
 */
using UnityEngine;

public class Coroutiner : MonoBehaviour
{
    private static Coroutiner _instance;

    public static Coroutiner sharedInstance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("Coroutiner_Singleton");
                _instance = go.AddComponent<Coroutiner>();
            }

            return _instance;
        }
    }
}
