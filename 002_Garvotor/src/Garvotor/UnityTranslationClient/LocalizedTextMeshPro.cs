/*
 * Sets the sibling TMP_Text's text to the localized string once, in Unity's Start.
 */
using TMPro;
using UnityEngine;

namespace Garvotor.UnityTranslationClient
{
    public class LocalizedTextMeshPro : LocalizedTextBehaviour
    {
        void Start()
        {
            GetComponent<TMP_Text>().text = GetLocalizedText();
        }
    }
}
