/*
 * Shows one ranking row: Bind writes a view model and its list index into the row's texts and
 * switches the highlight and laurel objects on or off. Initialize caches the RectTransform and has
 * to run before that property is read. GetClickable exposes the required Button as the row's
 * selectable.
 */
using Commons.UI;
using Functional.Maybe;
using UnityEngine;
using UnityEngine.UI;
using UsersRanking.Presentation.Services;

namespace UsersRanking.Presentation {
    [RequireComponent(typeof(Button))]
    public class RankingItemController : MonoBehaviour, RecyclerViewItem {
        public Text Position;
        public Text Title;
        public Text SubTitle;
        public GameObject Laurel;
        public GameObject HighlightedUser;
        public GameObject StandardUser;
        public Text PrimaryScore;
        public Text SecondaryScore;

        public int Index { get; private set; }

        public RectTransform RectTransform {
            get;
            private set;
        }

        public void Initialize() {
            RectTransform = GetComponent<RectTransform>();
        }

        public Maybe<Selectable> GetClickable() {
            return ((Selectable)GetComponent<Button>()).ToMaybe();
        }

        public void SetActive(bool active) {
            gameObject.SetActive(active);
        }

        public void Bind(RankingItemViewModel model, int index) {
            Index = index;
            // Positions are shown starting from one, so index 0 reads "1".
            Position.text = (index + 1).ToString();
            Title.text = model.Title;
            SubTitle.text = model.SubTitle;
            HighlightedUser.SetActive(model.Highlight);
            StandardUser.SetActive(!model.Highlight);
            PrimaryScore.text = model.PrimaryScore.ToString();
            SecondaryScore.text = model.SecondaryScore.ToString();

            ConfigureLaurel(index);
        }

        /// <summary>
        /// Only indices 0 to 2 show the laurel. The sprite changes only when MedalSpriteService has
        /// one for that rank, so a rank without one keeps whatever sprite the laurel already had.
        /// </summary>
        private void ConfigureLaurel(int index) {
            Laurel.SetActive(index < 3);

            MedalSpriteService.GetMedalOf(index + 1).Do(sprite => {
                Laurel.GetComponent<Image>().sprite = sprite;
            });
        }
    }
}
