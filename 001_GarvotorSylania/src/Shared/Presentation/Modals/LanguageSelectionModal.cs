/*
 * Language picker modal. Callers pass supported languages keyed by code and the selected code, and
 * it raises select, close and accept events.
 */
using System;
using System.Collections.Generic;

namespace Garvotor.Sylania.Shared.Presentation.Modals
{
    public interface LanguageSelectionModal
    {
        event Action<string> OnSelect;
        event Action OnClose;
        event Action OnAccept;
        void Open();
        void Close();
        void SetSupportedLanguages(Dictionary<string, string> supportedLanguages);
        void SetSelectedLanguage(string languageCode);
    }
}
