/*
 * Keeps a process-wide table from screen, popup and widget types to the string names of their
 * prefabs, so a caller can ask for a prefab name by type. The table is a static field seeded from
 * a dictionary literal. The static GetName and the interface implementation both read it, and
 * RegisterPrefabs adds to it from any instance. Because the table is shared, entries registered
 * through one instance are seen by every caller. A type must be registered before its name is
 * asked for.
 */
using System;
using System.Collections.Generic;
using Garvotor.Collections;
using Garvotor.Sylania.Authentication.UnityDelivery.Views;
using Garvotor.Sylania.Bingo.UnityDelivery;
using Garvotor.Sylania.BattleMode.UnityDelivery;
using Garvotor.Sylania.BattleMode.UnityDelivery.EndOfBattle;
using Garvotor.Sylania.BattleMode.UnityDelivery.BattleCategory;
using Garvotor.Sylania.ClassicMode.UnityDelivery;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Views;
using Garvotor.Sylania.Dock.UnityDelivery;
using Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView;
using Garvotor.Sylania.Events.UnityDelivery;
using Garvotor.Sylania.StreaksMode.UnityDelivery;
using Garvotor.Sylania.StreaksMode.Presentation;
using Garvotor.Sylania.GamesScreen.UnityDelivery;
using Garvotor.Sylania.Home.UnityDelivery.Views;
using Garvotor.Sylania.Inventory.UnityDelivery.Modals;
using Garvotor.Sylania.Invitations.UnityDelivery;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.LuckySpin.UnityDelivery;
using Garvotor.Sylania.Minishop.UnityDelivery;
using Garvotor.Sylania.Missions.UnityDelivery.Views;
using Garvotor.Sylania.Missions.UnityDelivery.Modals;
using Garvotor.Sylania.PlayerSettings.UnityDelivery.Views;
using Garvotor.Sylania.Progress.UnityDelivery.Modals;
using Garvotor.Sylania.Progress.UnityDelivery.Screen;
using Garvotor.Sylania.QuestionDisplayOld.UnityDelivery;
using Garvotor.Sylania.QuestionReports.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Tooltip;
using Garvotor.Sylania.Shop.UnityDelivery;
using Garvotor.Sylania.Social.UnityDelivery.Views;
using Garvotor.Sylania.Social.UnityDelivery;
using Garvotor.Sylania.TermsAndConditions;
using Garvotor.Sylania.Tutorial.UnityDelivery.Views;
using Garvotor.Sylania.UserHeader.UnityDelivery;
using Garvotor.Sylania.AnotherChance.UnityDelivery;
using Garvotor.YoutubePlayer;
using ItemRequests.Core.Utils;

namespace Garvotor.Sylania.Shared.UnityDelivery
{
    /// <summary>
    /// Instances hold no state of their own; every member reads or writes the static Prefabs table.
    /// </summary>
    public class PrefabsMapper : IPrefabsMapper
    {
        /// <summary>
        /// Built with a Dictionary collection initializer, which calls Add for each entry, so
        /// listing the same type twice would throw while the class is being initialized. Several
        /// names differ from their type names: BackgroundSpinnerLoaderView maps to
        /// "SpinnerLoaderView" and MainView to "MissionsScreen", so a name can't be derived from
        /// the type name. The global:: qualifier picks SocialModulePopupContainer from the global
        /// namespace.
        /// </summary>
        public static readonly Map<Type, string> Prefabs = new Dictionary<Type, string>()
        {
            { typeof(DebugCanvas), "DebugCanvas" },
            { typeof(UnityHomeView), "HomeScreen" },
            { typeof(ForegroundSpinnerLoaderView), "ForegroundSpinnerLoaderView" },
            { typeof(BackgroundSpinnerLoaderView), "SpinnerLoaderView" },
            { typeof(WillyLoaderView), "WillyLoaderView" },
            { typeof(ModalWidget), "ModalWidget" },
            { typeof(UnityDockWidget), "DockWidget" },
            { typeof(UnityUserHeaderView), "UserHeader" },
            { typeof(global::SocialModulePopupContainer), "SocialModulePopupContainer" },
            { typeof(UnityTutorialView), "TutorialScreen" },
            { typeof(UnityQuestionView), "QuestionScreen" },
            { typeof(LandingView), "LandingScreen" },
            { typeof(AuthenticationView), "AuthenticationScreen" },
            { typeof(UnityEndOfGameModal), "PopupEndOfGame" },
            { typeof(TeamsView), "TeamsScreen" },
            { typeof(MatchInvitationModal), "MatchInvitation" },
            { typeof(UnityGamesView), "GamesScreen" },
            { typeof(UnityCollectionsView), "CollectionsInventoryScreen" },
            { typeof(MinishopBuyModal), "MinishopBuyPopUp" },
            { typeof(MainView), "MissionsScreen" },
            { typeof(MissionWinModal), "EndOfMissionPopup" },
            { typeof(MissionTimedUpPopup), "MissionTimeOutPopup" },
            { typeof(NewMissionPopup), "NewMissionPopup" },
            { typeof(AnotherChanceModal), "AnotherChancePopUp" },
            { typeof(OutOfLivesModal), "PopUpOutOfLives" },
            { typeof(ExtraTimePopup), "ExtraTimePopupNew" },
            { typeof(ProgressCongratulationsModal), "ProgressCongratulationsPopup" },
            { typeof(ProgressCharacterModal), "ProgressCharacterPopup" },
            { typeof(UnityCharacterSelectionModal), "CharacterSelectorPopUp" },
            { typeof(ResignTurnModal), "PopupResignTurn" },
            { typeof(CategoryModal), "CategoryPopup" },
            { typeof(CharacterWonModal), "WinningACharacter" },
            { typeof(UnityBoardView), "BoardScreen" },
            { typeof(UnityStreaksModeTryAgainModal), "StreaksModeTryAgainPopUp" },
            { typeof(UnityStreaksModeScreen), "StreaksModeScreen" },
            { typeof(StreaksRulesModal), "PopUpTriviathlonRules" },
            { typeof(UnityBattleModeView), "BattleModeScreen" },
            { typeof(UnityBattleRulesModal), "PopUpBattleModeRules" },
            { typeof(UnityEndOfBattleModal), "PopupEndOfBattle" },
            { typeof(RankingView), "SylaniaRankingScreen" },
            { typeof(UnityBattleCategoryModal), "BattleCategoryPopUp" },
            { typeof(UnityLanguageSelectionModal), "LanguageSelectionPopup" },
            { typeof(UnityTermsAndConditionsWidget), "TermsAndConditionsPopup" },
            { typeof(SettingsModal), "SettingsPopup" },
            { typeof(UnityCrownLimitReachedModal), "PopUpCrownsLimit" },
            { typeof(UnityInvitationPopUpView), "PopUpInviteFriendlyDuel" },
            { typeof(UnityGuestInvitationView), "InvitationNotificationPopup" },
            { typeof(LuckySpinView), "LuckySpinScreen" },
            { typeof(FlyingMessage), "FlyingMessage" },
            { typeof(UnityBingoFlyingMessage), "BingoFlyingMessage" },
            { typeof(UnityNewGamePopupView), "NewGamePopUp" },
            { typeof(LuckySpinRewardModal), "LuckySpinRewardPopup" },
            { typeof(LuckySpinAdviceModal), "LuckySpinAdvicePopup" },
            { typeof(UnitySocialMatchTooltipWidget), "SocialMatchTooltip" },
            { typeof(UnityTeamsBenefitPopupView), "TeamsBenefitPopup" },
            { typeof(TooltipView), "Tooltip" },
            { typeof(QuestionReportPopup), "QuestionReportPopup" },
            { typeof(UnityBingoCardView), "BingoScreen" },
            { typeof(YoutubePlayerScreen), "FullscreenYoutubePlayer" },
            { typeof(UnityBingoFinishPopUp), "BingoFinishPopup" },
            { typeof(UnityBingoRulesPopup), "PopUpBingoRules" },
            { typeof(UnityBingoResignModal), "BingoPopupResign" },
            { typeof(UnityShowdownChallengeRewardModal), "ShowdownChallengeRewardPopup" },
            { typeof(UnityEventsRewardModal), "EventsRewardPopup" },
            { typeof(UnityPackPromoPopup), "PackPromoPopup" },
            { typeof(UnityEventsLobbyView), "EventsLobbyScreen" },
            { typeof(UnityClassicModeRulesModal), "PopUpClassicModeRules" },
            { typeof(UnityStreaksQuestionView), "StreaksQuestionScreen" },
            { typeof(UnityBattleQuestionView), "BattleQuestionScreen" },
            { typeof(UnityClassicQuestionView), "ClassicQuestionScreen" },
            { typeof(UnityTicketShopView), "MinishopTicketBuyPopUp" },
        }.ToMap();

        /// <summary>
        /// Looks the name up by typeof(T) exactly, so a subclass or base type of a listed view only
        /// matches if it has its own entry.
        /// </summary>
        public static string GetName<T>() where T : class
        {
            return Prefabs[typeof(T)];
        }

        /// <summary>
        /// Explicit interface implementation, so callers holding an IPrefabsMapper get the same
        /// lookup as the static GetName and share the one table.
        /// </summary>
        string IPrefabsMapper.GetName<T>()
        {
            return GetName<T>();
        }

        /// <summary>
        /// Merges the given map into the shared static table. Although this is an instance method,
        /// the static GetName sees these types afterwards.
        /// </summary>
        public void RegisterPrefabs(Map<Type, string> values)
        {
            // Entries are copied one key at a time and values itself is not kept, so later changes
            // to that map don't reach Prefabs.
            values.Keys().ForEach(key => Prefabs.Put(key, values[key]));
        }
    }
}
