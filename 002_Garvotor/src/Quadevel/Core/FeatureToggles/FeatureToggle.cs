/*
 * Keeps feature on/off flags in an in-memory dictionary and runs or picks code according to them.
 * Set, Enable and Disable all overwrite the stored flag for a key. Every query, including Do,
 * DoOrElse and SelectOrElse, goes through the virtual IsEnabled, so a subclass override of it
 * changes all of them.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Functional.Maybe;

namespace Quadevel.Core.FeatureToggles
{
    public class FeatureToggle
    {
        private readonly IDictionary<string, bool> featuresDictionary = new Dictionary<string, bool>();

        public void Set(string feature, bool enabled)
        {
            featuresDictionary[feature] = enabled;
        }

        public void Enable(string key)
        {
            featuresDictionary[key] = true;
        }

        public void Disable(string key)
        {
            featuresDictionary[key] = false;
        }

        public virtual bool IsEnabled(string featureKey)
        {
            // A key that was never set counts as disabled, so an unknown feature returns false
            // instead of throwing.
            return featuresDictionary.ContainsKey(featureKey) && featuresDictionary[featureKey];
        }

        public void Do(string feature, Action action)
        {
            if (IsEnabled(feature))
            {
                action.Invoke();
            }
        }

        public void DoOrElse(string feature, Action onActive, Action onInactive)
        {
            Action actionToExecute = IsEnabled(feature) ? onActive : onInactive;
            actionToExecute.Invoke();
        }

        public TResult SelectOrElse<TResult>(string feature, Func<TResult> fn, Func<TResult> @else)
        {
            return IsEnabled(feature) ? fn.Invoke() : @else.Invoke();
        }

        public List<string> GetEnabledFeatures()
        {
            // Returns only keys stored as true; disabled keys stay in the dictionary but are left
            // out.
            return featuresDictionary.Where(features => features.Value).Select(feature => feature.Key).ToList();
        }
    }
}
