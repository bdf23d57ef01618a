/*
 * ScriptableObject asset holding view names and their prefabs. Before each add, it drops entries
 * whose MonoBehaviour is null or destroyed, using Unity's overloaded null check.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScripteableViewsSettings : ScriptableObject
{
    [SerializeField] public List<ViewSetting> Settings = new List<ViewSetting>();

    public void Add(ViewSetting setting)
    {
        Settings = RemoveDeletedViewSettings();
        Settings.Add(setting);
    }

    private List<ViewSetting> RemoveDeletedViewSettings()
    {
        return new List<ViewSetting>(Settings.Where(setting => setting.ViewMonoBehaviour != null));
    }
}
