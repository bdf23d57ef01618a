/*
 * Shows one named feature flag as a toggle and passes every change of the toggle, with the feature
 * name, to the supplied callback; the overwritten marker is hidden during setup.
 */
using System;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView.Components
{
    public class DebugToggleComponent : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI textMesh;
        [SerializeField] private Toggle toggle;
        [SerializeField] private GameObject overwrittenSignal;
        
        private bool remoteValue;
        
        public void Setup(string featureName, bool isFeatureEnabled, Action<string, bool> onToggleChanged, bool toggleIsOverwritten)
        {
            textMesh.text = featureName;
            remoteValue = isFeatureEnabled && !toggleIsOverwritten;
            toggle.isOn = isFeatureEnabled;
            ReactToRemoteValueOverwrite(isFeatureEnabled);
            // The callback receives the feature name along with the new state, so one handler can
            // serve many toggles.
            toggle.OnValueChangedAsObservable().Subscribe(isToggleEnabled => onToggleChanged(featureName, isToggleEnabled));
        }

        private void ReactToRemoteValueOverwrite(bool isToggleEnabled)
        {
            overwrittenSignal.SetActive(false);
        }
    }
}
