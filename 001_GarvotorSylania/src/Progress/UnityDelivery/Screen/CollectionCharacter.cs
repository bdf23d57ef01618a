using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Garvotor.Sylania.Progress.UnityDelivery.Screen
{
    /// <summary>
    /// One character slot of a collection cell: its picture, its name and the button that opens it.
    /// </summary>
    public class CollectionCharacter : MonoBehaviour
    {
        public RawImage image;
        public TextMeshProUGUI characterName;
        public Button button;
    }
}
