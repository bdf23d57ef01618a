/*
 * A stage cell of the streaks screen. Setup writes the required streak and the crowns as text, and
 * the Mark methods switch which one of three state objects shows. The animation methods apply
 * their end state at once. The win method returns an observable that emits once and completes, so
 * callers can chain on it.
 */
using Garvotor.Sylania.StreaksMode.Presentation;
using TMPro;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.StreaksMode.UnityDelivery
{
    /// <summary>
    /// One stage of a streaks challenge: the streak it asks for, its crowns and its state (pending,
    /// selected or won).
    /// </summary>
    public class UnityStageWidget : MonoBehaviour, StageWidget
    {
        [SerializeField] private TextMeshProUGUI requiredStreakText;
        [SerializeField] private TextMeshProUGUI crownsText;
        [SerializeField] private GameObject pending;
        [SerializeField] private GameObject selected;
        [SerializeField] private GameObject won;
        [SerializeField] private GameObject winVfx;

        public void Setup(int requiredStreak, int crowns)
        {
            requiredStreakText.text = requiredStreak.ToString();
            crownsText.text = crowns.ToString();
        }

        public void MarkAsPending()
        {
            SetState(pending);
        }

        public void MarkAsWon()
        {
            SetState(won);
        }

        public void MarkAsSelected()
        {
            SetState(selected);
        }

        public IObservable<Unit> PlayWinAnimation()
        {
            MarkAsWon();
            return Observable.ReturnUnit();
        }

        public void PlayUnlockAnimation()
        {
            MarkAsSelected();
        }

        public void ShowWinVfx()
        {
            winVfx.SetActive(true);
        }

        private void SetState(GameObject state)
        {
            // Exactly one of the three state objects ends up active, the one passed in. A
            // GameObject other than these three would switch all of them off.
            pending.SetActive(state == pending);
            selected.SetActive(state == selected);
            won.SetActive(state == won);
        }
    }
}
