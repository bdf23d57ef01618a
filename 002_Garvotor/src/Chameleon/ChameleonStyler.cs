/*
 * Keeps one lazily created styler whose StylesInfo is built from a JSON file. GetInstance creates
 * the instance on first use, and the constructor loads and parses the file straight away. Reload
 * re-reads the same Path into the existing instance. While playing, the text comes from Resources;
 * otherwise IOUtils reads the path directly. Missing or empty JSON falls back to
 * StylesInfo.Create(). The updated flag set by MarkAsUpdated stays true only until one Update
 * frame passes.
 */
using System.IO;
using UniRx;
using UnityEngine;

namespace Chameleon
{
    public class ChameleonStyler
    {
        public static StylesParser Parser;
        public static string Path = "Assets/Resources/chameleon.json";
        protected static ChameleonStyler instance;
        private bool updated;

        protected ChameleonStyler()
        {
            LoadAndParseJson();
        }

        public StylesInfo StylesInfo { get; protected set; }

        public static ChameleonStyler GetInstance()
        {
            return instance ?? Initialize();
        }

        private static ChameleonStyler Initialize()
        {
            // Parser must exist before the constructor runs, because LoadAndParseJson calls it; a
            // Parser assigned beforehand is kept.
            if (Parser == null) Parser = new StylesParser();
            return instance = new ChameleonStyler();
        }

        public static void Reload()
        {
            Debug.Log("Reload " + Path);
            if (instance == null)
                Initialize();
            else
                instance.LoadAndParseJson();
        }

        public bool IsUpdated()
        {
            return updated;
        }

        public void MarkAsUpdated()
        {
            updated = true;
            // TimerFrame fires after one Update frame and clears the flag, so IsUpdated reports
            // true for roughly that frame only.
            _ = Observable
                .TimerFrame(1, FrameCountType.Update)
                .Subscribe(_ => updated = false);
        }

        protected virtual void LoadAndParseJson()
        {
            var json = Application.isPlaying ? LoadJsonFromResources() : IOUtils.Load(Path);
            StylesInfo = string.IsNullOrEmpty(json)
                ? StylesInfo.Create()
                : Parser.Parse(JsonUtility.FromJson(json, Parser.GetDtoType()));
        }

        private static string LoadJsonFromResources()
        {
            var textAsset = Resources.Load<TextAsset>(ResourceHelper.GetResourcePath(Path));
            // Returns null for both a missing asset and empty text, so LoadAndParseJson takes the
            // default-styles branch in either case.
            return textAsset != null && !string.IsNullOrEmpty(textAsset.text) ? textAsset.text : null;
        }
    }
}
