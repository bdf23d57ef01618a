/*
 * Returns a Canvas for views to live under. It uses an existing one from the scene if there is
 * one. Otherwise it builds a screen-space overlay canvas with a scaler, a raycaster and a child
 * EventSystem so that UI input works.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ViewNavigator.Utilities
{
    public static class ViewNavigatorUtilities
    {
        public static Canvas GetOrInstantiateCanvas()
        {
            // FindObjectOfType returns only an active Canvas, and which one it returns is
            // unspecified when several exist.
            var canvas = Object.FindObjectOfType<Canvas>();

            // If we found it in the scene
            if (canvas != null)
            {
                return canvas;
            }

            return CreateCanvasSystem();
        }

        private static Canvas CreateCanvasSystem()
        {
            var canvasGameObject = new GameObject("Canvas");
            var canvas = canvasGameObject.AddComponent<Canvas>();

            canvas.renderMode = RenderMode.ScreenSpaceOverlay;

            var canvasScaler = canvasGameObject.AddComponent<CanvasScaler>();
            canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            // UI scales from a 1536 by 2048 portrait reference; a match value of 1 follows screen
            // height, so a 1080-high screen scales by 1080/2048, about 0.53.
            canvasScaler.referenceResolution = new Vector2(1536, 2048);
            canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
            canvasScaler.matchWidthOrHeight = 1f;
            canvasScaler.referencePixelsPerUnit = 100;

            canvasGameObject.AddComponent<GraphicRaycaster>();

            var eventSystem = new GameObject("EventSystem");
            eventSystem.transform.SetParent(canvasGameObject.transform);
            eventSystem.AddComponent<EventSystem>();
            eventSystem.AddComponent<StandaloneInputModule>();

            return canvas;
        }
    }
}
