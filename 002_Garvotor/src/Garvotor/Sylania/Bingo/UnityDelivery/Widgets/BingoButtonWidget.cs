/*
 * Button that starts a new bingo game. Awake fetches the navigator from BingoServiceProvider, and
 * each click subscribes to NavigateToNewGame and discards its result.
 */
using Garvotor.Sylania.Bingo.Presentation.Navigators;
using Garvotor.Sylania.Bingo.Infrastructure;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Bingo.UnityDelivery.Widgets
{
    public class BingoButtonWidget : MonoBehaviour
    {
        [SerializeField]
        private Button startButton;
        
        private BingoNavigator navigator;
        
        private void Awake()
        {
            navigator = BingoServiceProvider.ProvideBingoNavigator();
            startButton.onClick.AddListener(GoToNewGame);
        }

        private void GoToNewGame()
        {
            navigator.NavigateToNewGame().Subscribe();
        }
    }
}
