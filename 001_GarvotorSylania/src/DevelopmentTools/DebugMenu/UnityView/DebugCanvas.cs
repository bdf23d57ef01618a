/*
 * Holds a scene reference to the DebugMenu.
 */
using UnityEngine;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView
{
    public class DebugCanvas : MonoBehaviour
    {
        public DebugMenu DebugMenu;
    }
}
