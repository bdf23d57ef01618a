/*
 * Lets the player pick an opponent and start a game. Button clicks, a throttled search box and a
 * random-opponent button are turned into events for subscribers, while the selection visuals
 * change only when callers invoke the select and deselect methods. Awake wires every input, so
 * listeners should be attached before the player can click or type. Opponent rows are built here
 * from a prefab, but filling and selecting them happens through the returned list. Getters hand
 * the play and random buttons and their spotlight objects to outside code.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Garvotor.Sylania.ClassicMode.Presentation;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using Garvotor.UI;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Widgets
{
    public class UnityGameCreationWidget : MonoBehaviour, GameCreationWidget
    {
        [SerializeField] private TMP_InputField searchBar;
        [SerializeField] private Button randomOponentButton;
        [SerializeField] private Image randomOponentCheck;
        [SerializeField] private Button createGameButton;
        [SerializeField] private UnityOponentWidgetItem oponentWidgetItemPrefab;
        [SerializeField] private Transform itemContainer;
        [SerializeField] private GameObject createGameButtonSpotlight;
        [SerializeField] private GameObject randomButtonSpotlight;
        public event Action<bool> OnCreateGame;
        public event Action<string> OnFilter;
        public event Action OnRandomOpponentSelected;

        private OponentWidgetItem itemSelected;

        private void Awake()
        {
            // A normal click reports false, and only PressPlayFromTutorial reports true, so
            // subscribers can tell the two kinds of start apart.
            createGameButton.onClick.AddListener(() => { OnCreateGame(false); });
            randomOponentButton.onClick.AddListener(SelectRandomOpponent);
            
            // The text is polled each frame. Skip(1) drops the value emitted at subscription.
            // Throttle waits until typing has paused for half a second, so typing "abc" quickly
            // raises one OnFilter("abc") rather than three.
            searchBar.ObserveEveryValueChanged(search => searchBar.text).Skip(1)
                .Throttle(TimeSpan.FromSeconds(0.5))
                .Subscribe(filter => OnFilter(filter));
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public List<OponentWidgetItem> InstantiateOpponentItems(int amountOfItems)
        {
            List<OponentWidgetItem> itemList = new List<OponentWidgetItem>();
            for (int i = 0; i < amountOfItems; i++)
            {
                UnityOponentWidgetItem oponentItem = Instantiate(oponentWidgetItemPrefab);
                // Passing false keeps the prefab's local layout values under the container instead
                // of preserving its world position; an amount of zero or less yields an empty
                // list.
                oponentItem.transform.SetParent(itemContainer, false);
                itemList.Add(oponentItem);
            }

            return itemList;
        }
        
        public void SelectRandomOpponent()
        {
            // The event fires before the visuals change. The enlarged 1.2 scale and the visible
            // check stay until DeselectRandomOpponent puts them back.
            OnRandomOpponentSelected();
            randomOponentButton.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            randomOponentCheck.gameObject.SetActive(true);
        }

        public void DeselectRandomOpponent()
        {
            randomOponentButton.transform.localScale = Vector3.one;
            randomOponentCheck.gameObject.SetActive(false);
        }

        public virtual void ResetSearchText()
        {
            searchBar.text = string.Empty;
        }

        public Button GetPlayButton()
        {
            return createGameButton;
        }

        public GameObject GetPlayButtonSpotlight()
        {
            return createGameButtonSpotlight;
        }

        public GameObject GetRandomButtonSpotlight()
        {
            return randomButtonSpotlight;
        }

        public Button GetRandomButton()
        {
            return randomOponentButton;
        }

        public void PressPlayFromTutorial()
        {
            OnCreateGame(true);
        }
    }
}
