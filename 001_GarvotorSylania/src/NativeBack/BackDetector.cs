/*
 * Turns the Escape key, which Unity also reports for the Android back button, into back actions.
 * On each frame with a press, it gets the active children sorted by priority, leaving out the
 * listed types. It then tries them in order and stops at the first that reports the back as
 * handled. A CustomBackHandler on a child decides for itself. Otherwise the first BackAble gets
 * OnBack, and the child counts as handled either way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.DevelopmentTools;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Utils;
using Functional.Maybe;
using UnityEngine;

namespace Garvotor.Sylania.NativeBack
{
    public class BackDetector : MonoBehaviour
    {
        /// <summary>
        /// Passed to ChildrenProvider on every query, together with this object.
        /// </summary>
        private static readonly List<Type> blacklist = new List<Type>()
        {
            typeof(BattleMode.UnityDelivery.FlyingMessage)
        };

        private void Update()
        {
            if (!IsBackPressed()) return;

            IEnumerable<GameObject> childrenSortedByPriority = ChildrenProvider.GetActiveChildrenSortedByPriority(gameObject, blacklist);
            
            // The query is lazy: ExecuteBack runs only as Any pulls each child.
            IEnumerable<bool> nonFirstBackableExecution =
                from gameObjectIterator in childrenSortedByPriority
                select ExecuteBack(gameObjectIterator)
                ;
            
            // Any stops at the first true. Because HandleBack always returns true, the first child
            // without a custom handler ends the walk, even if it has no BackAble.
            nonFirstBackableExecution.Any(wasBackExecutedInGameObject => wasBackExecutedInGameObject);
        }
        
        private static bool ExecuteBack(GameObject screen)
        {
            Maybe<CustomBackHandler> customBackHandler = GetCustomBackHandler(screen);
            // A custom handler's BackHandled result is returned as is, so false lets the walk go
            // on to the next child.
            return customBackHandler.Select(backAble => backAble.BackHandled())
                .OrElse(() => HandleBack(screen));
        }
        
        
        private static bool HandleBack(GameObject screen)
        {
            Maybe<BackAble> backAbleMaybe = GetBackAble(screen);
            
            backAbleMaybe.Do(backAble => backAble.OnBack());
            return true;
        }
        
        private static Maybe<BackAble> GetBackAble(GameObject gameObject)
        {
            // Only the first matching component per game object is used, in GetComponents order.
            MonoBehaviour[] components = gameObject.GetComponents<MonoBehaviour>();
            
            return components
                .Select(monoBehaviour => monoBehaviour as BackAble)
                .FirstMaybe(backable => (object) backable != null);
        }

        private static Maybe<CustomBackHandler> GetCustomBackHandler(GameObject gameObject)
        {
            MonoBehaviour[] components = gameObject.GetComponents<MonoBehaviour>();
            
            return components
                .Select(monoBehaviour => monoBehaviour as CustomBackHandler)
                .FirstMaybe(backable => backable != null);
        }
        
        

        private static bool IsBackPressed()
        {
            return Input.GetKeyDown(KeyCode.Escape);
        }
    }
}
