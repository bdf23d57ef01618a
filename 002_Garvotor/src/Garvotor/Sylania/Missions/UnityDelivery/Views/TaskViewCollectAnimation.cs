/*
 * Relays the end of the collect animation as a C# event that task views expose as
 * OnClaimRewardAnimationFinish.
 */
using System;
using UnityEngine;

namespace Garvotor.Sylania.Missions.UnityDelivery.Views
{
    public class TaskViewCollectAnimation : MonoBehaviour
    {
        public event Action OnCollectAnimationFinish;

        public void OnAnimationFinish()
        {
            OnCollectAnimationFinish();
        }
    }
}
