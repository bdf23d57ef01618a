/*
 * Lets callers re-render a TextMeshPro label with runtime parameters. Each Refresh method builds
 * the string through an inherited formatter and assigns it to the text component. Parameters are
 * given by name, by position or mixed, optionally with an explicit key.
 */
using Garvotor.Collections;
using Garvotor.Translation;
using TMPro;
using UnityEngine;

namespace Garvotor.UnityTranslationClient
{
    public class ParameterizedLocalizedTextMeshPro : LocalizedTextBehaviour
    {
        public void RefreshByName(Map<string, object> parameters)
        {
            textComponent.text = GetLocalizedTextByName(parameters);
        }

        public void RefreshWith(MixedParams mixedParams)
        {
            textComponent.text = GetLocalizedTextWith(mixedParams);
        }

        /// <summary>
        /// With params, RefreshByPosition("a", 3) passes {"a", 3}, and a call with no arguments
        /// passes an empty array.
        /// </summary>
        public void RefreshByPosition(params object[] parameters)
        {
            textComponent.text = GetLocalizedTextByPosition(parameters);
        }

        public void RefreshByNameWithKey(string key, Map<string, object> parameters)
        {
            textComponent.text = GetLocalizedTextByNameWithKey(key, parameters);
        }

        public void RefreshWithParamsAndKey(string key ,MixedParams mixedParams)
        {
            textComponent.text = GetLocalizedTextWithParamsAndKey(key ,mixedParams);
        }

        public void RefreshByPositionWithKey(string key, params object[] parameters)
        {
            textComponent.text = GetLocalizedTextByPositionWithKey(key, parameters);
        }
        
        /// <summary>
        /// Looked up with GetComponent on every access rather than cached, so each Refresh does a
        /// fresh component lookup.
        /// </summary>
        public TMP_Text textComponent
        {
            get { return GetComponent<TMP_Text>(); }
        }
    }
}
