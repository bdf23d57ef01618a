using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Quadevel.Presentation.Styles
{
    /// <summary>
    /// The chat's style sheet, read from the "QuadevelStyles" text resource (JSON); with no such
    /// resource every style takes its default.
    /// </summary>
    public static class ChatStyler
    {
        private const string Resource = "QuadevelStyles";

        public static IObservable<ChatStylesInfo> LoadStylesInfo()
        {
            return Observable.Start(() =>
            {
                var asset = Resources.Load<TextAsset>(Resource);
                var info = asset == null ? null : JsonUtility.FromJson<ChatStylesInfo>(asset.text);
                return info != null && info.userNameColors.Count > 0 ? info : new ChatStylesInfo();
            }, Scheduler.Immediate);
        }
    }

    public class ChatStylesInfo
    {
        /// <summary>
        /// Group members' names take these colours in turn.
        /// </summary>
        public List<Color> userNameColors = new List<Color> { Color.white };
    }
}
