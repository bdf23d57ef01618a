/*
 * Base class for debug menu pages: DebugMenu lists each PageName in its selector, calls OnOpen
 * when switching pages, and closes the panel when OnClose is raised.
 */
using System;
using UnityEngine;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView
{
    public abstract class DebugPage : MonoBehaviour
    {
        public event Action OnClose;
        public abstract string PageName { get; }
        public abstract void OnOpen();
}
}
