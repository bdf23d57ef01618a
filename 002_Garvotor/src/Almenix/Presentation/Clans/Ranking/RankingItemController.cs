/*
 * Fills one recycled tile of the clan ranking. Bind writes the clan's name, member count, emblem
 * and scores, and derives a one-based position from the list index. It also shows a laurel with a
 * medal sprite for the top three and a highlight when the model asks for one.
 */
using Commons.UI;
using Almenix.Presentation.Services;
using Functional.Maybe;
using UnityEngine;
using UnityEngine.UI;

namespace Almenix.Presentation.Clans.Ranking
{
    [RequireComponent(typeof(Button))]
    public class RankingItemController : MonoBehaviour, RecyclerViewItem
    {
        public Text Position;
        public Text Name;
        public Text Members;
        public Text PrimaryScore;
        public Text SecondaryScore;
        public Image Emblem;
        public GameObject Laurel;
        public GameObject Highlight;

        public int Index { get; private set; }

        public RectTransform RectTransform
        {
            get;
            private set;
        }

        public void Initialize()
        {
            // RectTransform stays null until Initialize caches it.
            RectTransform = GetComponent<RectTransform>();
        }

        public Maybe<Selectable> GetClickable()
        {
            // RequireComponent guarantees a Button, so the clickable is never empty.
            return ((Selectable) GetComponent<Button>()).ToMaybe();
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public void Bind(RankingItemViewModel model, int index)
        {
            // Index is stored so a recycled tile knows which model row it currently shows.
            Index = index;
            // The index is zero-based; index 0 shows position "1".
            Position.text = (index + 1).ToString();
            Name.text = model.Name;
            // Shown against a fixed cap of 50, for example "12/50".
            Members.text = model.MembersAmount + "/" + 50;
            Emblem.sprite = EmblemSpriteService.GetSprite(model.Emblem.ResourceId);
            PrimaryScore.text = model.PrimaryScore.ToString();
            SecondaryScore.text = model.SecondaryScore.ToString();
            // The laurel shows only for indices 0, 1 and 2, the first three positions.
            Laurel.SetActive(index < 3);
            Highlight.SetActive(model.Highlight);

            // The medal is looked up by one-based position. If no sprite comes back, the laurel
            // keeps whatever sprite it had, which on a recycled tile may be a previous row's.
            MedalSpriteService.GetMedalOf(index + 1).Do(sprite =>
            {
                Laurel.GetComponent<Image>().sprite = sprite;
            });
        }
    }
}
