/*
 * Keeps the GameObject carrying this component alive across scene loads, starting from Awake.
 */
using UnityEngine;

namespace Quadevel.Core.Utils {

    public class DontDestroyOnLoad : MonoBehaviour {

        public DontDestroyOnLoad() {
        }

        private void Awake() {
            GameObject.DontDestroyOnLoad(gameObject);
        }

    }

}
