/*
 * A one-shot score message that appears at a world position, plays its "show" animation and
 * reports back halfway through it. Show applies the bundle, which stores the position and score
 * through Prepare, and then sets the text and position. Enabling the object, triggering the
 * animation and waiting all happen only when the returned observable is subscribed.
 */
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using System;
using TMPro;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Garvotor.Sylania.Bingo.UnityDelivery
{
    public class UnityBingoFlyingMessage : MonoBehaviour, Hideable, Showable<UnityBingoFlyingMessage>
    {
        [SerializeField]
        private TextMeshProUGUI messageText;
        private Animator animator;
        private Vector3 sourcePosition;
        private int scoreToShow;

        private void Awake()
        {
            // Cached before the object is deactivated, because TriggerAnimation and Show need it.
            animator = GetComponent<Animator>();
            DisableGameObject();
        }

        public IObservable<Unit> Show(ViewBundle<UnityBingoFlyingMessage> viewBundle)
        {
            viewBundle.Apply(this);
            // A score of 20 reads "+20".
            messageText.text = "+" + scoreToShow;
            transform.position = sourcePosition;
            return Observable.ReturnUnit()
                .Do(_ => EnableGameObject())
                .Do(_ => TriggerAnimation())
                .Select(_ => animator.GetBehaviour<ObservableStateMachineTrigger>())
                .SelectMany(machine => machine.OnStateUpdateAsObservable())
                .First(info => info.StateInfo.normalizedTime > 0.5f)
                .AsUnitObservable();
        }

        private void TriggerAnimation()
        {
            animator.enabled = true;
            animator.SetTrigger("show");
        }

        public void Hide()
        {
            DisableGameObject();
        }

        private void EnableGameObject()
        {
            gameObject.SetActive(true);
        }

        private void DisableGameObject()
        {
            gameObject.SetActive(false);
        }

        public Type GetViewType()
        {
            return typeof(UnityBingoFlyingMessage);
        }

        public void Prepare(Vector3 sourcePosition, int score)
        {
            this.sourcePosition = sourcePosition;
            this.scoreToShow = score;
        }
    }
}
