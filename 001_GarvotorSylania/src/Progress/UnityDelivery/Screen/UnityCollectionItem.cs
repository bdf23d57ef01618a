/*
 * Draws one stage cell of the collections list. Initialize must run first: it caches the
 * RectTransform and collects the six serialized character slots into an indexed list. The list
 * presenter then drives the cell through the setters below. For each character slot it calls
 * InitCharacter before binding a new click action. For rewards it calls ShowRewardsBox, then one
 * ShowReward per reward, or HideRewardsBox. It then picks one of the three lock states.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Progress.UnityDelivery.Widget;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Scroll;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Progress.UnityDelivery.Screen
{
    /// <summary>
    /// One recycled cell of the collections list: a stage with its six characters, its rewards and
    /// its locked or unlocked look. Every call sets its part again, as the cell is reused.
    /// </summary>
    public class UnityCollectionItem : MonoBehaviour, RecyclerViewItemSylania
    {
        [SerializeField] private TextMeshProUGUI title;
        [SerializeField] private TextMeshProUGUI description;
        [SerializeField] private TextMeshProUGUI levels;
        [SerializeField] private CollectionCharacter character1;
        [SerializeField] private CollectionCharacter character2;
        [SerializeField] private CollectionCharacter character3;
        [SerializeField] private CollectionCharacter character4;
        [SerializeField] private CollectionCharacter character5;
        [SerializeField] private CollectionCharacter character6;
        [SerializeField] private GameObject rewardsBox;
        [SerializeField] private TextMeshProUGUI rewards;
        [SerializeField] private GameObject locked;
        [SerializeField] private GameObject unlockEffect;

        /// <summary>
        /// Holds character1 to character6 in that order, so GetCharacter(0) is character1 and
        /// GetCharacter(5) is character6. The list is null until Initialize runs.
        /// </summary>
        private List<CollectionCharacter> characters;

        public int Index { get; private set; }
        public RectTransform RectTransform { get; private set; }

        /// <summary>
        /// Must be called before RectTransform or GetCharacter are used. Otherwise GetCharacter
        /// dereferences a null list and RectTransform stays null.
        /// </summary>
        public void Initialize()
        {
            RectTransform = GetComponent<RectTransform>();
            characters = new List<CollectionCharacter>
            {
                character1, character2, character3, character4, character5, character6
            };
        }

        public void SetActive()
        {
            gameObject.SetActive(true);
        }

        public void SetTitle(int stageNumber)
        {
            title.text = stageNumber.ToString();
        }

        public void SetDescription(int stageNumber)
        {
            description.text = stageNumber.ToString();
        }

        /// <summary>
        /// Joins both numbers with " - ", so SetLevels(1, 10) shows "1 - 10".
        /// </summary>
        public void SetLevels(int firstLevel, int lastLevel)
        {
            levels.text = firstLevel + " - " + lastLevel;
        }

        /// <summary>
        /// Valid indices are 0 to 5. Any other index makes List throw ArgumentOutOfRangeException.
        /// </summary>
        public CollectionCharacter GetCharacter(int index)
        {
            return characters[index];
        }

        /// <summary>
        /// Clears every click listener on the slot's button. A recycled cell still carries the
        /// previous stage's listeners, so skipping this before SetCharacterAction makes one click
        /// fire both the old and the new action.
        /// </summary>
        public void InitCharacter(CollectionCharacter character)
        {
            character.button.onClick.RemoveAllListeners();
        }

        public void SetCharacterName(CollectionCharacter character, int level)
        {
            character.characterName.text = level.ToString();
        }

        public void SetCharacterEnable(CollectionCharacter character, bool isEnabled)
        {
            character.button.interactable = isEnabled;
        }

        public void SetCharacterTexture(CollectionCharacter character, IProgressTexture texture)
        {
            texture.SetImage(new VoidProgressImageView(character.image));
        }

        /// <summary>
        /// Adds to the button's listeners rather than replacing them, so each call without a
        /// preceding InitCharacter stacks another action.
        /// </summary>
        public void SetCharacterAction(CollectionCharacter character, Action action)
        {
            character.button.onClick.AddListener(() => action());
        }

        public void HideRewardsBox()
        {
            rewardsBox.SetActive(false);
        }

        /// <summary>
        /// Empties the text before showing the box, because ShowReward only appends. For example,
        /// ShowRewardsBox, then ShowReward("A") and ShowReward("B"), leaves "A\nB\n".
        /// </summary>
        public void ShowRewardsBox()
        {
            rewards.text = string.Empty;
            rewardsBox.SetActive(true);
        }

        public void ShowReward(string type)
        {
            rewards.text += type + "\n";
        }

        /// <summary>
        /// The three lock methods each set both locked and unlockEffect. Whichever one is called
        /// last fully decides the look, whatever state the recycled cell was in.
        /// </summary>
        public void ShowLocked()
        {
            locked.SetActive(true);
            unlockEffect.SetActive(false);
        }

        public void ShowUnlock()
        {
            locked.SetActive(false);
            unlockEffect.SetActive(true);
        }

        public void ShowUnlocked()
        {
            locked.SetActive(false);
            unlockEffect.SetActive(false);
        }
    }
}
