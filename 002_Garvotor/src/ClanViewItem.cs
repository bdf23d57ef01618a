/*
 * A clickable list row for one clan. Bind copies the view model into the name, member count,
 * emblem and score widgets, and stores the row index. A click raises OnClick with that stored
 * index. Initialize must run before RectTransform is read.
 */
using System;
using Almenix.Core.Configurations;
using Almenix.Presentation.Clans.Models;
using Almenix.Presentation.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClanViewItem : MonoBehaviour, IPointerClickHandler {
    public Text ClanName;
    public Text ClanScore;
    public Text AltScoreValue;
    public Text ClanParticipants;
    public Image EmblemImage;
    public GameObject ScoreContainer;
    public GameObject AltScore;
    
    public event Action<int> OnClick;

    /// <summary>
    /// The displayed member cap is fixed text and is not read from the model.
    /// </summary>
    private const string SlashMaxMembers = "/50";

    private RectTransform rectTransform;

    public int Index { get; private set; }

    public void Initialize() {
        rectTransform = GetComponent<RectTransform>();
    }

    public RectTransform RectTransform {
        get { return rectTransform; }
    }

    public void Bind(ClanItemViewModel model, int index) {
        Index = index;
        ClanName.text = model.Name;
        // For example, 12 members renders as "12/50".
        ClanParticipants.text = model.MembersCount + SlashMaxMembers;
        EmblemImage.sprite = EmblemSpriteService.GetSprite(model.Emblem.ResourceId);
        ConfigureScore(model.Score.ToString());
    }

    private void ConfigureScore(string score) {
        // When scores are hidden, HideScore only deactivates ScoreContainer and leaves the text as
        // it was. ShowScore sets the text but does not reactivate the container.
        if (Configuration.HideRankingScore) {
            HideScore();
        } else {
            ShowScore(score);
        }
    }

    private void ShowScore(string score) {
        ClanScore.text = score;
    }

    private void HideScore() {
        ScoreContainer.active = false;
    }

    public void OnPointerClick(PointerEventData eventData) {
        // Passes the index from the last Bind, so listeners can map the click back to a list
        // position.
        OnClick.Invoke(Index);
    }
}
