/*
 * A clan member row. Bind fills in the name, role, rank number and a score that the configuration
 * may hide. It picks the logged-in-user or other-user visuals and text style, shows the leader or
 * member badge, and restores the context menu's visibility. When asked, it also binds the
 * async-match widget through the "async-match" feature toggle. Button clicks raise OnMemberClick
 * with the bound index, and context-menu operations go to the menu's controller.
 */
using System;
using Chameleon;
using Almenix.Core.Configurations;
using Almenix.Infrastructure.Factories;
using Almenix.Presentation.Clans.InfoClan.ContextMenu.View;
using Almenix.Presentation.Clans.Models;
using Almenix.Presentation.MatchRequests;
using Commons.UI;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// Awake subscribes to this Button's clicks, so the component must be present.
/// </summary>
[RequireComponent(typeof(Button))]
public class MemberViewItem : MonoBehaviour, RecyclerViewItem {
	public int Index { get; private set; }
	public RectTransform RectTransform {
		get { return rectTransform; }
	}

    [SerializeField, StringInList(typeof(PropertyDrawersHelper), "GetAllStyles")]
    public string LoggedUserStyleName;
    
    [SerializeField, StringInList(typeof(PropertyDrawersHelper), "GetAllStyles")]
    public string UserStyleName;
    
    public Text MemberName;
    public Text Role;
    public Text Ranking;
    public Text Score;
    public Text AltScore;
    
    public GameObject Leader;
    public GameObject Member;
    public GameObject CurrentUser;
    public GameObject OtherUser;
    public GameObject ContextMenu;
    public GameObject ScoreContainer;
    public GameObject AltScoreContainer;
    public GameObject AsyncMatchWidget;

    private RectTransform rectTransform;
    private Almenix.Core.Domain.FeatureToggles.FeatureToggle featureToggle;
    private AsyncMatchWidgetController asyncMatchWidgetController;
    private ClanMemberContextMenuController contextMenuController;

    public event Action<int> OnMemberClick;

    private void Awake() {
        // Awake caches the feature toggle and both child controllers, so later calls only reuse
        // them.
        featureToggle = ClanProvider.ProvideFeatureToggle();
        asyncMatchWidgetController = AsyncMatchWidget.GetComponent<AsyncMatchWidgetController>();
        contextMenuController = ContextMenu.GetComponent<ClanMemberContextMenuController>();
        // This subscription is made once, and later rebinds keep using it. Each click reports the
        // Index set by the most recent Bind.
        GetComponent<Button>().OnClickAsObservable().Subscribe(_ => OnItemClicked());

    }

    /// <summary>
    /// Only caches the RectTransform. RankingRecyclerViewItem calls this right after instantiating
    /// the row.
    /// </summary>
    public void Initialize() {
		rectTransform = GetComponent<RectTransform>();
	}

    public void Bind(MemberItemViewModel model, int index, bool showControls) {
        // The widget is bound only when showControls is true. The member id is passed together
        // with the logged-in user's id, and the binding runs through the feature toggle under the
        // key "async-match".
        if (showControls) {
            featureToggle.Do("async-match",
                () => asyncMatchWidgetController
                    .Bind(UserConfigurations.LoggedUserId, model.Id));                
        }
        Index = index;
        MemberName.text = model.Name;
        Role.text = model.LocalizatedRole;
        ConfigureScore(model.Score.ToString());
        // Uses the raw index with no offset, so index 3 shows "3.".
        Ranking.text = index + ".";
        var chameleonContainer = MemberName.GetComponent<ChameleonText>();
        // Id equality with the logged-in user selects the current-user visuals and
        // LoggedUserStyleName. Every other member gets the other-user visuals and UserStyleName.
        if (model.Id.Equals(UserConfigurations.LoggedUserId)) {
            OtherUser.SetActive(false);
            CurrentUser.SetActive(true);
            chameleonContainer.Style = LoggedUserStyleName;
        } else {
            OtherUser.SetActive(true);
            CurrentUser.SetActive(false);
            chameleonContainer.Style = UserStyleName;
        }
        // Refresh comes after the style assignment so that the newly chosen style takes effect.
        chameleonContainer.Refresh();
        if (model.IsLeader()) {
            Leader.SetActive(true);
            Member.SetActive(false);
        } else {
            Leader.SetActive(false);
            Member.SetActive(true);
        }
        // The open or closed state of the menu comes from the model on every bind, not from the
        // row's earlier state.
        ContextMenu.SetActive(model.IsContextMenuVisible);
    }
    
    private void ConfigureScore(string score) {
        if (Configuration.HideRankingScore) {
            HideScore();
        } else {
            ShowScore(score);
        }
    }

    private void ShowScore(string score) {
        Score.text = score;
    }

    private void HideScore() {
        ScoreContainer.active = false;
    }

    private void OnItemClicked() {
        // Goes through the null-checked helper, so a click with no subscribers does nothing.
        Invoke(this.OnMemberClick);
    }

    /// <summary>
    /// This overload takes a delegate, not the method-name string that MonoBehaviour.Invoke
    /// expects.
    /// </summary>
    private void Invoke(Action<int> action) {
        if (action != null) {
            action(Index);
        }
    }

    public void HideContextMenu() {
        ContextMenu.SetActive(false);
    }

    public void SwitchContextMenuVisibility() {
        // Flips the menu based on its own active flag, without regard to its parents' state.
        ContextMenu.SetActive(!ContextMenu.activeSelf);
    }

    public UniRx.IObservable<Unit> ObserveContextMenuItem(string id, string label) {
        // The observable and its item are handled entirely by the context menu controller cached
        // in Awake.
        return contextMenuController.ObserveContextMenuItem(id, label);
    }

    public void RemoveContextMenuItem(string id) {
        // Removal is also handled by the cached context menu controller.
        contextMenuController.RemoveContextMenuItem(id);
    }
}
