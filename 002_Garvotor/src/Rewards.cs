/*
 * A serializable pairing of an icon object and a name; Disable hides the icon.
 */
using System;
using UnityEngine;

[Serializable]
internal class Rewards
{
    [SerializeField]
    public GameObject icon;
    [SerializeField]
    public string name;

    public void Disable()
    {
        icon.SetActive(false);
    }
}
