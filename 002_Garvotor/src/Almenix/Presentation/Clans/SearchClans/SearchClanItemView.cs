/*
 * Fills one recycled row of the clan search results. Bind writes the clan's name, member count
 * against a cap of 50, emblem sprite and both scores, and records the row's index.
 */
using Commons.UI;
using Almenix.Presentation.Clans.MyClan;
using Almenix.Presentation.Services;
using Functional.Maybe;
using UnityEngine;
using UnityEngine.UI;

namespace Almenix.Presentation.Clans.SearchClans
{
    [RequireComponent(typeof(Button))]
    public class SearchClanItemView : MonoBehaviour, RecyclerViewItem
    {
        public Text ClanName;
        public Text ClanParticipants;
        public Text PrimaryScore;
        public Text SecondaryScore;
        public Image EmblemImage;
        /// <summary>
        /// Stays null until Initialize caches it.
        /// </summary>
        RectTransform rectTransform;
        
        public int Index { get; private set; }

        public RectTransform RectTransform { get {return rectTransform;} }

        public void Initialize()
        {
            rectTransform = GetComponent<RectTransform>();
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

        /// <summary>
        /// isHighlightClan is unused here. The method is virtual, so subclasses can use
        /// it.
        /// </summary>
        public virtual void Bind(ClanViewModel clanViewModel, int index, bool isHighlightClan)
        {
            // Index records the model row, since rows are reused for different clans.
            Index = index;
            ClanName.text = clanViewModel.Name;
            // Members are shown against a fixed cap of 50, for example "7/50".
            ClanParticipants.text = clanViewModel.MembersAmount + "/" + 50;
            EmblemImage.sprite = EmblemSpriteService.GetSprite(clanViewModel.Emblem.ResourceId);
            PrimaryScore.text = clanViewModel.PrimaryScore.ToString();
            SecondaryScore.text = clanViewModel.SecondaryScore.ToString();
        }
    }
}
