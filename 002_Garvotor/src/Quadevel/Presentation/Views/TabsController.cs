/*
 * Pages a ScrollRect between equal-width screens with an eased animation. Init sizes the content
 * and records the content position for each screen. ScreenIndex picks a recorded target and starts
 * the clock, and Update moves the content toward it for transitionTime seconds. An elapsedTime of
 * -1 marks that no transition is running.
 */
using Quadevel.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

using UnityEngine.Assertions;
using EasingVector3 = Quadevel.Core.Utils.EasingUtils.Vector3;

namespace Quadevel.Presentation.Views
{

    
/// <summary>
/// Serializable subclass of UnityEvent&lt;int&gt;, so an int event can be shown and wired in the
/// inspector.
/// </summary>
[Serializable]
public class IntEvent : UnityEngine.Events.UnityEvent<int> {}

public class TabsController : MonoBehaviour
{
        const float transitionTime = 0.7f;

        public ScrollRect ScrollRect;
        public bool SetUpWithContent = false;

        private List<Vector3> positions;
        private Vector3 positionTarget;
        private float elapsedTime = -1;
        private int currentScreen = 0;
        
        readonly EasingVector3.EaseFunction easingFunc = EasingVector3.EaseByType[EasingUtils.EaseType.EaseInOutExpo.ToString()];

        void Start () {
            if (SetUpWithContent)
                Init  (ScrollRect.content.childCount);
        }
        
        public void Init(int screensCount) 
        {
            var rectTrans = gameObject.GetComponent<RectTransform>().rect;
            // For example, a view 400 wide with three screens sets the content sizeDelta x to 800.
            ScrollRect.content.sizeDelta = new Vector2 (rectTrans.width * (screensCount - 1),0);
            elapsedTime = -1;
            positions = new List<Vector3>();

            for (var i = 0; i < screensCount; i++) 
            {
                // With three screens, positions are read back from the ScrollRect at normalized 0,
                // 0.5 and 1, so each stored point is where the content sits when that screen
                // shows. The scroll position is reset to 0 afterwards.
                ScrollRect.horizontalNormalizedPosition = i / (float) (screensCount - 1);
                positions.Add (ScrollRect.content.localPosition);
            }

            ScrollRect.horizontalNormalizedPosition = 0;
        }

        void Update()
        {
            if (elapsedTime < 0) 
                return;
            
            elapsedTime += Time.deltaTime;
            
            ScrollRect.content.localPosition = EasingUtils.Tween (
                ScrollRect.content.localPosition,
                positionTarget,
                elapsedTime,
                transitionTime,
                easingFunc
            );
            
            if (elapsedTime >= transitionTime)
                elapsedTime = -1;
            
        }

        public int CurrentScreen() {
            return currentScreen;
        }

        public void ScreenIndex (int index) 
        {
            // Out-of-range indices are ignored and leave currentScreen unchanged.
            if (positions.Count <= index || index < 0) 
                return;
            
            elapsedTime = 0;
            positionTarget = positions [index];
            currentScreen = index;
        }

    }
}
