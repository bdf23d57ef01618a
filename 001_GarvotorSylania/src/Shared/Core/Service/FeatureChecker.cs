/*
 * Answers feature-flag questions by reading named keys from AppConfigService, and one flag also
 * checks ABTestingService tags. Each method reads a single config key, with three exceptions.
 * IsEloRatingForOpponentEnabled needs two keys, IsEventsFeatureEnabled ORs one key with three tag
 * checks, and GetShopPopupViewsNumberToShowPromo returns a number rather than a flag. Most methods
 * are virtual, so a subclass built through the protected constructor can replace them. Several
 * keys are named differently from their methods, so trace a flag by its string rather than by the
 * method name.
 */
using Garvotor.Sylania.AppConfiguration.Service;

namespace Garvotor.Sylania.Shared.Core.Service
{
    public class FeatureChecker
    {
        /// <summary>
        /// Both services stay null when the protected constructor is used.
        /// </summary>
        private readonly AppConfigService appConfigService;
        private readonly ABTestingService abTestingService;

        /// <summary>
        /// Leaves both services null, so a subclass created this way has to override every member
        /// it calls. Non-virtual members such as IsContributionRewardEnabled and UseQuestsAsDefault
        /// always read appConfigService and cannot be replaced.
        /// </summary>
        protected FeatureChecker()
        {
            //For Proxy
        }
        
        public FeatureChecker(AppConfigService appConfigService, ABTestingService abTestingService)
        {
            this.appConfigService = appConfigService;
            this.abTestingService = abTestingService;
        }

        public virtual bool IsMissionEnabled()
        {
            return appConfigService.IsEnabled("missions_enabled");
        }

        public virtual bool IsPostulateABTestingUsersEnabled()
        {
            return appConfigService.IsEnabled("postulate_ab_testing_users_enabled");
        }

        public virtual bool IsShowTeamsEnabled()
        {
            return appConfigService.IsEnabled("teams_enabled");
        }

        public virtual bool IsItemRequestEnabled()
        {
            // Reads the versioned key teams_item_request_enabled_v2.
            return appConfigService.IsEnabled("teams_item_request_enabled_v2");
        }

        public bool IsContributionRewardEnabled()
        {
            return appConfigService.IsEnabled("item_contribution_reward_enabled");
        }

        public virtual bool IsBattleModeEnabled()
        {
            // Battle mode is controlled by the duel_battle_enabled key.
            return appConfigService.IsEnabled("duel_battle_enabled");
        }

        public virtual bool IsAppRaterEnable()
        {
            return appConfigService.IsEnabled("app_rater_enabled");
        }

        public virtual bool AreVipSubscriptionsEnabled()
        {
            return appConfigService.IsEnabled("vip_subscriptions_enabled");
        }

        public virtual bool IsRankingEnabled()
        {
            return appConfigService.IsEnabled("ranking_enabled");
        }

        public virtual bool IsFriendlyTeamDuelEnabled()
        {
            return appConfigService.IsEnabled("friendly_team_duel_battle_enabled");
        }
        
        public virtual bool IsGamesBannerEnabled()
        {
            return appConfigService.IsEnabled("games_banner_enabled");
        }
        
        public virtual bool IsRateBannerEnabled()
        {
            return appConfigService.IsEnabled("rate_banner_enabled");
        }
        
        public virtual bool IsHomeBannerEnabled()
        {
            return appConfigService.IsEnabled("home_banner_enabled");
        }

        public virtual bool IsWinCharacterVideoRewardEnabled()
        {
            return appConfigService.IsEnabled("win_character_video_reward_enabled");
        }

        public virtual bool IsEloRatingEnabled()
        {
            return appConfigService.IsEnabled("elo_rating_enabled");
        }

        public virtual bool IsEloRatingForOpponentEnabled()
        {
            // Needs both the base Elo flag and elo_rating_for_opponent. IsEloRatingEnabled is
            // virtual, so overriding it also changes this result. When it returns false, the
            // second key is not read.
            return IsEloRatingEnabled() && appConfigService.IsEnabled("elo_rating_for_opponent");
        }

        public virtual bool IsOutOfLivesVideoRewardEnabled()
        {
            return appConfigService.IsEnabled("out_of_lives_video_reward_enabled");
        }

        public virtual bool IsTeamsOnlineStatusEnabled()
        {
            return appConfigService.IsEnabled("teams_enable_online_status");
        }

        public virtual bool IsLuckySpinEnabled()
        {
            // Reads lucky_roulette_reward; no key with a lucky spin name is used.
            return appConfigService.IsEnabled("lucky_roulette_reward");
        }

        public virtual bool IsFriendlyFriendDuelEnabled()
        {
            return appConfigService.IsEnabled("friendly_friend_duel_battle_enabled");
        }

        public virtual bool IsQuestionReportEnabled()
        {
            return appConfigService.IsEnabled("question_report_enabled");
        }

        public virtual bool IsAnotherChanceAbTestingEnabled()
        {
            return appConfigService.IsEnabled("another_chance_ab_testing_enabled");
        }

        public virtual bool IsPiggyBankEnabled()
        {
            return appConfigService.IsEnabled("piggy_bank_enabled");
        }

        public virtual bool IsImageQuestionsEnabled()
        {
            return appConfigService.IsEnabled("image_questions_enabled");
        }

        public virtual bool IsRemoteProgressImageLoaderEnabled()
        {
            return appConfigService.IsEnabled("remote_progress_image_loader");
        }

        public virtual bool IsAnotherChanceForClassicEnabled()
        {
            // The key is another_chances_enabled, which carries no classic-mode qualifier.
            return appConfigService.IsEnabled("another_chances_enabled");
        }

        public virtual bool IsNewsFeedEnabled()
        {
            return appConfigService.IsEnabled("news_feed_enabled");
        }

        public virtual bool AreDailyDealsEnabled()
        {
            // Daily deals map to the unlimited_deals_enabled key.
            return appConfigService.IsEnabled("unlimited_deals_enabled");
        }

        public virtual bool IsBattleTutorialEnabled()
        {
            return appConfigService.IsEnabled("battle_tutorial_enabled");
        }

        public virtual bool IsMissionsNewFlow()
        {
            return appConfigService.IsEnabled("missions_new_flow");
        }

        public virtual bool IsPackPromoPopupEnabled()
        {
            return appConfigService.IsEnabled("pack_promo_popup");
        }

        public virtual bool AreGameSummariesRetrievedWithoutQuestions()
        {
            return appConfigService.IsEnabled("game_summaries_retrieved_without_questions");
        }

        public virtual bool IsEventsFeatureEnabled()
        {
            // True when events_enabled is on, or when any of three tag checks succeeds. The checks
            // run in order and stop at the first true result, and none run when the config key is
            // already on. For example, with the key off and HasTag("TC2-AB018", "EVENT_BY_TICKET")
            // true, the result is true after three tag lookups.
            return appConfigService.IsEnabled("events_enabled") ||
                   abTestingService.HasTag("TC2-AB016", "EVENT_ENABLED_BY_GOLD") ||
                   abTestingService.HasTag("TC2-AB018", "CONTROL") ||
                   abTestingService.HasTag("TC2-AB018", "EVENT_BY_TICKET");
        }

        public virtual bool IsNewQuestionScreenEnabled()
        {
            // One key covers the new question screen for streaks, battle and bingo. Classic mode
            // uses its own key in the next method.
            return appConfigService.IsEnabled("new_question_screen_streaks_battle_bingo");
        }

        public virtual bool IsClassicModeNewQuestionScreenEnabled()
        {
            return appConfigService.IsEnabled("new_question_screen_classic");
        }

        public virtual bool IsStarterPackAvailableInShopPopUp()
        {
            return appConfigService.IsEnabled("starter_pack_available_in_shop_popup");
        }

        public virtual bool IsQuestsInsteadOfMissionEnabled()
        {
            // Reads use_quests_instead_of_mission, which is separate from the
            // use_quests_as_default key read by UseQuestsAsDefault.
            return appConfigService.IsEnabled("use_quests_instead_of_mission");
        }

        public virtual bool IsEventsPayToPlayEnabled()
        {
            return appConfigService.IsEnabled("enable_events_pay_to_play");
        }

        public virtual bool IsAdManagerEnabled()
        {
            return appConfigService.IsEnabled("ads_manager_enabled");
        }

        public bool IsPromoInShopPopupEnable()
        {
            return appConfigService.IsEnabled("promo_in_shop_popup");
        }

        public bool IsPromoOfferAfterPurchaseEnabled()
        {
            return appConfigService.IsEnabled("promo_after_purchase_enabled");
        }

        public bool IsEventTicketsEnabled()
        {
            return appConfigService.IsEnabled("event_tickets_enabled");
        }

        public bool IsTicketsWhenCompletingQuestsEnabled()
        {
            // Quest tickets are driven by the key tickets_when_completing_mission_tasks.
            return appConfigService.IsEnabled("tickets_when_completing_mission_tasks");
        }

        public bool IsRouletteCustomizationEnabled()
        {
            // This key starts with the WIP_ prefix, unlike the other keys here.
            return appConfigService.IsEnabled("WIP_roulette_customization_enabled");
        }

        public int GetShopPopupViewsNumberToShowPromo()
        {
            // 0 is passed to GetConfig as the default argument for this integer setting.
            return appConfigService.GetConfig("shop_popup_views_number_to_show_promo", 0);
        }

        public virtual bool IsAbTestingExistingUserPostulationEnabled()
        {
            return appConfigService.IsEnabled("ab_testing_existing_user_postulation_enabled");
        }

        public virtual bool IsEarlyPowerUpUnLockingV2Enabled()
        {
            return appConfigService.IsEnabled("early_power_ups_unlocking_v2_enabled");
        }

        /// <summary>
        /// Not virtual, so a proxy subclass cannot replace it, and it reads appConfigService
        /// directly.
        /// </summary>
        public bool UseQuestsAsDefault()
        {
            return appConfigService.IsEnabled("use_quests_as_default");
        }
    }
}
