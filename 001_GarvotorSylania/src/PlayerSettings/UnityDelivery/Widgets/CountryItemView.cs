/*
 * Shows one selectable country row: a name, a flag sprite loaded asynchronously from Resources by
 * country code, and a selection marker whose active state is the row's selected state. Show wires
 * the button to report the code and name and to mark the row, and the other methods set or read
 * that marker.
 */
using System;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.PlayerSettings.UnityDelivery.Widgets
{
	public class CountryItemView: MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI name;
		[SerializeField] private Image flag;
		[SerializeField] private GameObject selectedFlag;
		[SerializeField] private Button button;
		public string Code { get; private set; }

		public void Show(string name, string code, Action<string, string> onChangeCountry, bool isUserCountry = false)
		{
			this.name.text = name;
			selectedFlag.SetActive(isUserCountry);
			Code = code;
			button.onClick.AddListener(() =>
			{
				onChangeCountry(code, name);
				selectedFlag.SetActive(true);
			});
			// Runs after Code is assigned, because the sprite path is built from it.
			LoadFlagSprite();
		}

		public void SetSelected()
		{
			selectedFlag.SetActive(true);
		}

		public void Unselect()
		{
			selectedFlag.SetActive(false);
		}

		public bool IsSelectedCountry()
		{
			return selectedFlag.activeSelf;
		}

		private void LoadFlagSprite()
		{
			// The path is the lowercased code, so a code of "AR" loads Sprites/Flags/ar.
			Resources.LoadAsync<Sprite>("Sprites/Flags/"+ Code.ToLower())
				.AsAsyncOperationObservable()
				.Do(OnSpriteLoadCompleted)
				.Subscribe();
		}

		private void OnSpriteLoadCompleted(ResourceRequest resource)
		{
			// A code with no matching flag sprite hides the whole row rather than showing it
			// without a flag.
			if (resource.asset == null)
			{
				gameObject.SetActive(false);
				return;
			}
			flag.sprite = (Sprite) resource.asset;
		}
	}
}
