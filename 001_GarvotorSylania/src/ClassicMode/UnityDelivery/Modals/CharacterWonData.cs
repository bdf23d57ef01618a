/*
 * Immutable bundle of a winning character's name, color and skeleton animation group, all set once
 * by the constructor.
 */
using System;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Widgets;
using UnityEngine;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Modals
{
    class CharacterWonData
    {
        public readonly SkeletonGroup animation;
        public readonly String characterName;
        public readonly Color color;

        /// <summary>
        /// Arguments come in the order name, color, animation, which differs from the field
        /// declaration order.
        /// </summary>
        public CharacterWonData(string characterName, Color color, SkeletonGroup animation)
        {
            this.characterName = characterName;
            this.animation = animation;
            this.color = color;
        }

    }
}
