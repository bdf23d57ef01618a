/*
 * Puts an event separator's description into its label, replacing any previous text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Recyclers.Infraestructure.Views
{
    public class EventSeparatorController : MonoBehaviour
    {
        public Text EventLabel;

        public void Init(string description)
        {
            EventLabel.text = description;
        }
    }
}   
