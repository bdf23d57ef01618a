/*
 * Holds named on/off flags in a dictionary and runs or selects code paths by them; a key that was
 * never set counts as disabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SocialModule.Core.FeatureToggles
{
    public class FeatureToggle
    {
        /// <summary>
        /// A later Set, Enable or Disable call on a key overwrites its earlier value.
        /// </summary>
        readonly IDictionary<string, bool> featuresDictionary = new Dictionary<string, bool>();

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

        /// <summary>
        /// ContainsKey guards the lookup, so an unknown key returns false instead of throwing.
        /// </summary>
        public virtual bool IsEnabled(string featureKey)
        {
            return featuresDictionary.ContainsKey(featureKey) && featuresDictionary[featureKey];
        }

        public void Do(string feature, Action action)
        {
            if (IsEnabled(feature)) action();
        }
        
        public void DoWhenDisabled(string feature, Action action)
        {
            if (!IsEnabled(feature)) action();
        }
        
        /// <summary>
        /// Exactly one of the two actions runs, chosen at call time.
        /// </summary>
        public void DoOrElse(string feature, Action onActive, Action onInactive)
        {
            (IsEnabled(feature) ? onActive : onInactive)();
        }
        
        public TResult SelectOrElse<TResult>(string feature, Func<TResult> fn, Func<TResult> @else)
        {
            return IsEnabled(feature) ? fn() : @else();
        }

        /// <summary>
        /// Only keys whose value is true are returned, in the dictionary's enumeration order;
        /// disabled and unknown keys are left out.
        /// </summary>
        public List<string> GetEnabledFeatures()
        {
            return featuresDictionary
                .Where(features => features.Value)
                .Select(feature => feature.Key)
                .ToList();
        }
    }
}
