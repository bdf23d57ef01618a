/*
 * Pairs a language code with a title image, both set through Unity serialization. Callers match a
 * language with LocalizationIs and toggle the image's GameObject with Show or Hide.
 */
using System;
using Garvotor.Sylania.Authentication.Core;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class LocalizedImage
{
    [SerializeField]
    private LanguageCode languageCode;
    [SerializeField]
    private Image titleImage;

    public bool LocalizationIs(LanguageCode aLanguageCode)
    {
        return aLanguageCode.Equals(languageCode);
    }

    public void Show()
    {
        titleImage.gameObject.SetActive(true);
    }

    public void Hide()
    {
        titleImage.gameObject.SetActive(false);
    }
}
