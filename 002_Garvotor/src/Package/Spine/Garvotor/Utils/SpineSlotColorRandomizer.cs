/*
 * On Start, tints Spine slots with colors picked at random. SetAnimationType caches either the
 * SkeletonAnimation or the SkeletonAnimator component, as AnimationType selects. OnRandomizeColors
 * then walks SectionsToChange, picks one color per section and applies it to every slot named
 * there, so the slots in one section always share a color.
 */
using System;
using System.Collections.Generic;
using Package.Spine.Garvotor.Struct;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace Package.Spine.Garvotor.Utils
{
    public class SpineSlotColorRandomizer : MonoBehaviour
    {
        /// <summary>
        /// One generator shared by every instance of this component.
        /// </summary>
        private static readonly System.Random random = new System.Random();
        public SpineAnimationType AnimationType;
        public List<SlotColorReplaceData> SectionsToChange;

        private SkeletonAnimation skeletonAnimation;
        private SkeletonAnimator skeletonAnimator;

        public void Start()
        {
            // Must run first: GetDefinedSlots reads the cached component for the selected type,
            // and only that one field is assigned.
            SetAnimationType();
            OnRandomizeColors();
        }

        private void SetAnimationType()
        {
            switch (AnimationType)
            {
                case SpineAnimationType.ANIMATION:
                    skeletonAnimation = GetComponent<SkeletonAnimation>();
                    break;
                case SpineAnimationType.ANIMATOR:
                    skeletonAnimator = GetComponent<SkeletonAnimator>();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void OnRandomizeColors()
        {
            foreach (var dataSection in SectionsToChange)
            {
                var slotsToChange = GetDefinedSlots(dataSection.SlotToChange);
                // ColorsToRandomize must not be empty. With length 3 the index is 0, 1 or 2, but
                // with length 0 Next(0, 0) returns 0 and indexing the array throws.
                var randomColor = dataSection.ColorsToRandomize[RandomIntBetweenExclusive(0, dataSection.ColorsToRandomize.Length)];
                SetColorToSlots(slotsToChange, randomColor);
            }
        }

        private static void SetColorToSlots(List<Slot> slots, Color randomColor)
        {
            foreach (var slot in slots)
                slot.SetColor(randomColor);
        }

        private List<Slot> GetDefinedSlots(List<string> slotNames)
        {
            var slots = new List<Slot>();
            foreach (var sn in slotNames)
            {
                var currentSlot = AnimationType == SpineAnimationType.ANIMATION ? skeletonAnimation.skeleton.FindSlot(sn) : skeletonAnimator.skeleton.FindSlot(sn);
                slots.Add(currentSlot);
            }

            return slots;
        }

        private static int RandomIntBetweenExclusive(int aMin, int aMax)
        {
            return random.Next(aMin, aMax);
        }
    }

    [Serializable]
    public class SlotColorReplaceData
    {
        [SpineSlot]
        public List<string> SlotToChange;

        public Color[] ColorsToRandomize;
    }
}
