/*
 * On Start, swaps the attachment shown in chosen Spine slots for one picked at random.
 * SetAnimationType caches the SkeletonAnimation or SkeletonAnimator component, as AnimationType
 * selects. OnRandomizeSprites then picks one attachment name from each entry of SlotsToChange and
 * sets it on the named slot of that component's skeleton.
 */
using System;
using System.Collections.Generic;
using Package.Spine.Garvotor.Struct;
using Spine.Unity;
using UnityEngine;

namespace Package.Spine.Garvotor.Utils
{
    public class SpineSlotSpriteRandomizer : MonoBehaviour
    {
        private static readonly System.Random random = new System.Random();
        public SpineAnimationType AnimationType;
        public SlotSpriteReplaceData[] SlotsToChange;

        private SkeletonAnimation skeletonAnimation;
        private SkeletonAnimator skeletonAnimator;

        private void Start()
        {
            SetAnimationType();
            OnRandomizeSprites();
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
                    // Any value other than the two handled types stops Start here, before any
                    // attachment changes.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void OnRandomizeSprites()
        {
            // Both branches do the same work and differ only in which cached component's skeleton
            // receives the attachment.
            if (AnimationType == SpineAnimationType.ANIMATION)
                foreach (var info in SlotsToChange)
                {
                    var slotToChange = info.SlotToChange;
                    // SpritesToRandomize must hold at least one name. With Count 0, Next(0, 0)
                    // returns 0 and the list index is out of range.
                    var imageToChange = info.SpritesToRandomize[RandomIntBetweenExclusive(0, info.SpritesToRandomize.Count)];
                    skeletonAnimation.skeleton.SetAttachment(slotToChange, imageToChange);
                }
            else
                foreach (var info in SlotsToChange)
                {
                    var slotToChange = info.SlotToChange;
                    var imageToChange = info.SpritesToRandomize[RandomIntBetweenExclusive(0, info.SpritesToRandomize.Count)];
                    skeletonAnimator.skeleton.SetAttachment(slotToChange, imageToChange);
                }
        }

        private static int RandomIntBetweenExclusive(int aMin, int aMax)
        {
            return random.Next(aMin, aMax);
        }

    }

    [Serializable]
    public class SlotSpriteReplaceData
    {
        [SpineSlot]
        public string SlotToChange;

        [SpineAttachment(true)]
        public List<string> SpritesToRandomize;
    }
}
