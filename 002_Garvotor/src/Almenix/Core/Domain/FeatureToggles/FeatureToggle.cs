/*
 * Keeps an in-memory map from feature key to on/off state and runs or picks code based on it. Keys
 * never passed to Enable or Disable count as disabled.
 */
using System;
using System.Collections.Generic;

namespace Almenix.Core.Domain.FeatureToggles
{
  public class FeatureToggle
  {
    private readonly IDictionary<string, bool> featuresDictionary =
      new Dictionary<string, bool>();

    public FeatureToggle()
    {
    }
    
    public void Enable(string key)
    {
      featuresDictionary[key] = true;
    }
    
    public void Disable(string key)
    {
      featuresDictionary[key] = false;
    }
    
    private bool Get(string featureKey)
    {
      return featuresDictionary.ContainsKey(featureKey) && featuresDictionary[featureKey];
    }
    
    /// <summary>
    /// Uses the private Get rather than IsEnabled, so a subclass overriding IsEnabled changes
    /// DoOrElse and SelectOrElse but not Do.
    /// </summary>
    public void Do(string feature, Action action)
    {
      if (Get(feature))
      {
        action.Invoke();
      }
    }

    public void DoOrElse(string feature, Action onActive, Action onInactive)
    {
      Action action = IsEnabled(feature) ? onActive : onInactive;

      action.Invoke();
    }
    
    /// <summary>
    /// Only the chosen function is invoked, so the other branch's work never runs.
    /// </summary>
    public TResult SelectOrElse<TResult>(string feature, Func<TResult> fn, Func<TResult> @else)
    {
      return IsEnabled(feature) ? fn.Invoke() : @else.Invoke();
    }

    public virtual bool IsEnabled(string featureKey)
    {
      return featuresDictionary.ContainsKey(featureKey) && featuresDictionary[featureKey];
    }
  }
}
