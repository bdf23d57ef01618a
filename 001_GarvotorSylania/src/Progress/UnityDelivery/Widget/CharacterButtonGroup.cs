using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Garvotor.Sylania.Progress.UnityDelivery.Widget
{
    /// <summary>
    /// The row of character buttons of the progress widget: the first ones are enabled, one is
    /// selected at a time. OnSelected gives the index and whether the character animation is skipped.
    /// </summary>
    public class CharacterButtonGroup : MonoBehaviour
    {
        [SerializeField] private List<CharacterButton> items;

        public event Action<int, bool> OnSelected = (_, __) => { };

        public void Init()
        {
            for (var index = 0; index < items.Count; index++)
            {
                var buttonIndex = index;
                items[index].OnClick += () => SelectButton(buttonIndex, false);
            }
        }

        public CharacterButton GetItem(int index)
        {
            return items[index];
        }

        public void SelectButton(int index, bool skipAnimation)
        {
            for (var buttonIndex = 0; buttonIndex < items.Count; buttonIndex++)
            {
                items[buttonIndex].SetSelected(buttonIndex == index);
            }
            OnSelected(index, skipAnimation);
        }

        public void SetNumberOfEnabledButtons(int enabledButtons)
        {
            for (var index = 0; index < items.Count; index++)
            {
                items[index].SetEnabled(index < enabledButtons);
            }
        }

        public bool AreAllButtonsEnabled()
        {
            return items.All(item => item.IsEnabled());
        }
    }
}
