/*
 * Serializable pairing of a view name with its prefab MonoBehaviour, stored in the view settings
 * asset's list.
 */
using UnityEngine;
using System;

[Serializable]
public class ViewSetting
{
    public string ViewName;
    public MonoBehaviour ViewMonoBehaviour;

    public ViewSetting(string viewName, MonoBehaviour viewMonoBehaviour)
    {
        ViewName = viewName;
        ViewMonoBehaviour = viewMonoBehaviour;
    }
}
