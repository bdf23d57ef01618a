/*
 * Shows one opponent row. Show fills it from a profile, and a click raises OnClick with the row
 * itself, so one listener can serve many rows and tell them apart. The selected look changes only
 * when outside code calls Select or Deselect, and Start forces the unselected look when the row
 * first becomes active.
 */
using System;
using Garvotor.Sylania.ClassicMode.Presentation;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using Garvotor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Widgets
{
    public class UnityOponentWidgetItem : MonoBehaviour, OponentWidgetItem
    {
        [SerializeField] private Color selectedColor;
        [SerializeField] private Color unselectedColor;
        [SerializeField] private ImageMirror frame;
        [SerializeField] private Image onlineBadge;
        [SerializeField] private Image selectedCheck;
        [SerializeField] private UserAvatar avatar;
        [SerializeField] private TextMeshProUGUI playerName;
        [SerializeField] private Button button;

        private const float SelectedScale = 1.2f;
        public event Action<OponentWidgetItem> OnClick;
        private UserProfile profile;

        private void Start()
        {
            button.onClick.AddListener(OnSelected);
            // Resets the scale, frame colour and check, so a newly shown row never starts out
            // looking selected.
            Deselect();
        }

        private void OnSelected()
        {
            OnClick(this);
        }

        
        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show(UserProfile profile)
        {
            // GetUserId reads this stored profile, so Show has to run before it.
            this.profile = profile;
            onlineBadge.gameObject.SetActive(profile.IsOnline());
            
            gameObject.SetActive(true);
            playerName.text = profile.DisplayName;
            
            avatar.Show(profile, true);
        }

        public long GetUserId()
        {
            return profile.Id;
        }

        public void Select()
        {
            // Only x and y grow to 1.2, so the flat UI element keeps a depth scale of 1; Deselect
            // sets all three back to 1.
            button.transform.localScale = new Vector3(SelectedScale, SelectedScale, 1f);
            frame.color = selectedColor;
            selectedCheck.gameObject.SetActive(true);
        }

        public void Deselect()
        {
            button.transform.localScale = Vector3.one;
            frame.color = unselectedColor;
            selectedCheck.gameObject.SetActive(false);
        }
    }
}
