using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Translation;
using TMPro;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.UnityDelivery
{
    /// <summary>
    /// Tells which category is being answered on the battle board; hidden when none is.
    /// </summary>
    public class CategoryFeedbackWidget : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI categoryText;

        private Translator translator;

        public void Setup(Translator translator)
        {
            this.translator = translator;
        }

        public void Show(Category category)
        {
            categoryText.text = translator.Translate(category.ToString());
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
