using Recyclers.Domain.Models;
using UnityEngine;
using UnityEngine.UI;

namespace Recyclers.Infraestructure.Views
{
    /// <summary>
    /// The row of a day separator, showing the day's name.
    /// </summary>
    public class TextSeparatorController : MonoBehaviour
    {
        public Text TextLabel;

        public void Init(DateSeparator dateSeparator, string text)
        {
            TextLabel.text = text;
        }
    }
}
