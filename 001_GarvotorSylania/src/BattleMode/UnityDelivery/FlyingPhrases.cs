using TMPro;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.UnityDelivery
{
    /// <summary>
    /// Phrase floating over the battle board (the board's comments on the duel).
    /// </summary>
    public class FlyingPhrases : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI phraseText;

        public void Show(string phrase)
        {
            phraseText.text = phrase;
            gameObject.SetActive(true);
        }
    }
}
