/*
 * Adds nothing to UnityEditorAdView; the interstitial uses the base click and close handling as
 * is.
 */
using Garvotor.Ads.UnityEditorAds.Abstractions;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Garvotor.Ads.UnityEditorAds.Views
{
    public class UnityEditorInterstitialView : UnityEditorAdView
    {
    }
}
