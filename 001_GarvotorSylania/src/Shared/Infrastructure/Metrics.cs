/*
 * Sends the game's analytics events and user properties to several analytics back ends through one
 * shared EventTagger. The constructor wraps five taggers into that composite and attaches rules
 * that pair event names with particular taggers. Most public methods turn a game action into an
 * event name plus a Properties bag and pass it to LogEvent. LogEvent first pushes the player's id,
 * profile fields, A/B tag and email as user properties, then tags the event. A few paths skip
 * LogEvent: revenue events, balance and time-zone user properties, and user registration go
 * straight to the tagger, and some high-volume ad events go through LogSampledEvent. The tagger
 * and playerDetails fields are set once in the public constructor and shared by every call after
 * that.
 */
using System;
using System.Collections.Generic;
using Garvotor.Analytics;
using Garvotor.Analytics.Data;
using Garvotor.Analytics.TagRules;
using Garvotor.Analytics.Taggers;
using Garvotor.Sylania.ABTesting.Core;
using Garvotor.Sylania.ABTesting.Core.Actions.Messages;
using Garvotor.Sylania.Ads.Core.Domain;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Core.Errors;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Core;
using Garvotor.Sylania.Dock.Presentation;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Sylania.LuckySpin.Core.Domain;
using Garvotor.Sylania.Minishop.Core.Domain;
using Garvotor.Sylania.Missions.Infrastructure;
using Garvotor.Sylania.PlayerSettings.Core;
using Garvotor.Sylania.QuestionReports.Core.Domain;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Tutorial.Presentation;
using Garvotor.Sylania.VideoReward.Core.Domain;
using Garvotor.Sylania.VideoReward.Core.Presentation;
using Functional.Maybe;
using UnityEngine;
using Currency = Garvotor.Sylania.Inventory.Core.Domain.Currency;
using QuestionType = Garvotor.Sylania.Questions.Core.Domain.QuestionType;

namespace Garvotor.Sylania.Shared.Infrastructure
{
	/// <summary>
	/// Implements the event, revenue and user-property logger interfaces in one class. Most members
	/// are virtual, so a subclass can replace single events without touching the tagger set-up.
	/// </summary>
	public class Metrics : EventLogger, RevenueEventLogger, UserPropertyLogger
	{
		/// <summary>
		/// Each member is paired with a reported name in MetricsNameAttribute, and that name can
		/// differ from the member's own. For example, BingoMode is paired with "tictac5_mode".
		/// </summary>
		public enum Placement
		{
			[MetricsNameAttribute("classic")]
			ClassicGame,
			[MetricsNameAttribute("roulette")]
			Roulette,
			[MetricsNameAttribute("streaks_mode")]
			StreaksMode,
			[MetricsNameAttribute("battle_mode")]
			BattleMode,
			[MetricsNameAttribute("battle_mode_friendly")]
			BattleFriendlyMode,
			[MetricsNameAttribute("tictac5_mode")]
			BingoMode,
		}

		/// <summary>
		/// Tells where a friend game was started from. Rematch is paired with "play_again", not
		/// with its member name.
		/// </summary>
		public enum GameAgainstFriendLocation
		{
			[MetricsNameAttribute("dashboard_friends_list")]
			DashboardFriendsList,
			[MetricsNameAttribute("social_tab")]
			SocialTab,
			[MetricsNameAttribute("play_again")]
			Rematch,
		}

		public enum LuckySpinNavigationLocation
		{
			[MetricsNameAttribute("home")]
			Home,
			[MetricsNameAttribute("mission")]
			Mission,
		}

		/// <summary>
		/// Has no MetricsNameAttribute. LinkSocialAccount reports these members through
		/// ToString().ToLowerInvariant(), so Landing becomes "landing", and renaming a member
		/// changes the value that is sent.
		/// </summary>
		public enum LinkSocialAccountLocation
		{
			Landing,
			Friends,
			Dashboard,
			Settings,
		}

		/// <summary>
		/// Used as the "referral" property of the games navigation events. PopupMission and Mission
		/// are separate members with separate reported names.
		/// </summary>
		public enum GamesNavigationLocation
		{
			[MetricsNameAttribute("popup_home")]
			PopupHome,
			[MetricsNameAttribute("tab_games")]
			GamesTab,
			[MetricsNameAttribute("popup_mission")]
			PopupMission,
			[MetricsNameAttribute("mission")]
			Mission,
		}

		/// <summary>
		/// Several events send their yes/no flags as these two strings, while others pass a bool
		/// directly. Changing one form to the other changes the value type the back ends receive
		/// for that key.
		/// </summary>
		private const string True = "true";
		private const string False = "false";

		/// <summary>
		/// Each of these strings is used both as an event name and, except LoadImageErrorKey, as a
		/// rule tag in the constructor. Renaming one changes both the event and the rule that
		/// matches it.
		/// </summary>
		private const string AdErrorKey = "error_ads";
		private const string LoadImageErrorKey = "error_loading_image";
		private const string GenericErrorKey = "generic_error";
		private const string TranslatorKeyNotFoundKey = "translator_invalid_key";

		private const int OneCrown = 1;
		/// <summary>
		/// These three event names, and NAV_TUTORIAL_COMPLETED_EVENT_NAME, are listed in the
		/// AcceptOnly rule tied to appsFlyerTagger. The methods that log them must use these
		/// constants so the names match the rule exactly.
		/// </summary>
		private const string LEVEL_UP_EVENT_NAME = "gpy_meta_level_up";

		private const string CNV_SOCIAL_LOGIN_EVENT_NAME = "cnv_social_login";
		private const string MON_INTERSTITIAL_UA_EVENT_NAME = "mon_interstitial_ua";
		private const string NAV_TUTORIAL_COMPLETED_EVENT_NAME = "nav_tutorial_completed";

		/// <summary>
		/// Each UA constant has its own method near the end of the class, and every one is listed
		/// in the AcceptOnly rule. The counter variants carry a "count" property; the "_1", "_10",
		/// "_20" and "_50" variants carry no properties.
		/// </summary>
		private const string UA_INTERSTITIAL_10 = "ua_interstitial_10";
		private const string UA_INTERSTITIAL_20 = "ua_interstitial_20";
		private const string UA_INTERSTITIAL_50 = "ua_interstitial_50";
		private const string UA_VIDEO_REWARD_1 = "ua_video_reward_1";
		private const string UA_VIDEO_REWARD_COUNTER = "ua_video_reward_counter";

		private const string UA_CLICK_INTERSTITIAL_1 = "ua_click_interstitial_1";
		private const string UA_CLICK_INTERSTITIAL_COUNTER = "ua_click_interstitial_counter";
		private const string UA_CLICK_BANNER_1 = "ua_click_banner_1";
		private const string UA_CLICK_BANNER_COUNTER = "ua_click_banner_counter";
		private const string UA_CLICK_VIDEO_REWARD_1 = "ua_click_video_reward_1";
		private const string UA_CLICK_VIDEO_REWARD_COUNTER = "ua_click_video_reward_counter";
		/// <summary>
		/// Read on every LogEvent call for the user id, profile, A/B tag and email. It is null when
		/// the protected constructor was used.
		/// </summary>
		readonly PlayerDetails playerDetails;
		/// <summary>
		/// The composite tagger. Every event, user property and revenue event leaves this class
		/// through it, and its Rules are set in the public constructor.
		/// </summary>
		readonly EventTagger tagger;

		/// <summary>
		/// Maps four currencies to their trade names for the minishop events. Any currency not in
		/// this map is reported with an empty "type", because of the OrElse(string.Empty) fallback.
		/// </summary>
		readonly Collections.Map<Currency, string> miniShopItemsNames = Collections.Map.Of(
			Collections.Entry.Create(Currency.Bombs, "bomb"),
			Collections.Entry.Create(Currency.DoubleGuesses, "double_guess"),
			Collections.Entry.Create(Currency.Skips, "skip"),
			Collections.Entry.Create(Currency.ExtraTimes, "extra_time"));

		/// <summary>
		/// Leaves tagger and playerDetails null. A subclass built through this constructor can only
		/// avoid them by overriding the virtual members it calls.
		/// </summary>
		protected Metrics()
		{

		}

		/// <summary>
		/// Builds the five taggers, combines them into one EventTagger, and then builds a rule set.
		/// In that rule set each rule is paired with one of the same tagger instances passed to
		/// EventTagger.With. The set is assigned to tagger.Rules only after every rule has been
		/// added, and playerDetails is stored last.
		/// </summary>
		public Metrics(string amplitudeKey, PlayerDetails playerDetails)
		{
			AmplitudeTagger amplitudeTagger = new AmplitudeTagger(amplitudeKey);
			FabricTagger fabricTagger = new FabricTagger();
			BrazeTagger brazeTagger = new BrazeTagger();
			FirebaseTagger firebaseTagger = new FirebaseTagger();
			AppsFlyerTagger appsFlyerTagger = AppsFlyerTagger.ForAllPlatformsWith(
				"APPSFLYER_DEV_KEY", "APP_STORE_ID", "com.example.app");

			tagger = EventTagger.With(amplitudeTagger, fabricTagger, appsFlyerTagger, brazeTagger, firebaseTagger);

			// Each AddRule call pairs a rule with one specific tagger instance. Here the three
			// error event names are paired with amplitudeTagger and are not applied to the others.
			DefaultRuleSet rulesTagger = new DefaultRuleSet();
			rulesTagger.AddRule(new RejectOnly(AdErrorKey), amplitudeTagger);
			rulesTagger.AddRule(new RejectOnly(GenericErrorKey), amplitudeTagger);
			rulesTagger.AddRule(new RejectOnly(TranslatorKeyNotFoundKey), amplitudeTagger);

			// Starts with the fixed UA and conversion event names. The loop below then extends the
			// same Tags list with product skin names before the rule is registered.
			var rule = new AcceptOnly(
				LEVEL_UP_EVENT_NAME,
				CNV_SOCIAL_LOGIN_EVENT_NAME,
				MON_INTERSTITIAL_UA_EVENT_NAME,
				NAV_TUTORIAL_COMPLETED_EVENT_NAME,
				UA_INTERSTITIAL_10,
				UA_INTERSTITIAL_20,
				UA_INTERSTITIAL_50,
				UA_VIDEO_REWARD_1,
				UA_VIDEO_REWARD_COUNTER,
				UA_CLICK_INTERSTITIAL_1,
				UA_CLICK_INTERSTITIAL_COUNTER,
				UA_CLICK_BANNER_1,
				UA_CLICK_BANNER_COUNTER,
				UA_CLICK_VIDEO_REWARD_1,
				UA_CLICK_VIDEO_REWARD_COUNTER
			);

			// Adds the metrics name of each ProductSkin value to the accepted tags. The Contains
			// check keeps the list free of repeats, so a skin name equal to an existing entry, or
			// shared by two skins, is added only once.
			foreach (ProductSkin item in EnumEx.GetValues<ProductSkin>())
			{
				string metricsName = item.GetMetricsName();

				if (!rule.Tags.Contains(metricsName))
				{
					rule.Tags.Add(metricsName);
				}
			}

			// The accept list is paired only with appsFlyerTagger.
			rulesTagger.AddRule(rule, appsFlyerTagger);

			// Must stay after the last AddRule call above. The other option is to keep adding to
			// rulesTagger after this assignment, which relies on the tagger holding the same
			// object.
			tagger.Rules = rulesTagger;

			this.playerDetails = playerDetails;
		}

		/// <summary>
		/// The opponent is always "friend", and the referral is the location's reported name. For
		/// example, Rematch gives referral "play_again".
		/// </summary>
		public virtual void CreateGameAgainstFriend(bool defaultLanguage, int gamesActive,
			GameAgainstFriendLocation location)
		{
			CreateGame(defaultLanguage, gamesActive, "friend", location.GetMetricsName());
		}

		/// <summary>
		/// The opponent is "random", and the referral is always "dashboard_button".
		/// </summary>
		public virtual void CreateGameAgainstRandomFromDashboard(bool defaultLanguage, int gamesActive, bool isTutorial = false)
		{
			CreateGame(defaultLanguage, gamesActive, "random", "dashboard_button", isTutorial);
		}

		/// <summary>
		/// Shared by both create-game entry points. "is_classic" is always "true", the referral
		/// defaults to an empty string, and "tutorial" is sent as a bool while "default_language"
		/// is sent as the string "true" or "false".
		/// </summary>
		private void CreateGame(bool defaultLanguage, int gamesActive, string opponent, string referral = "", bool isTutorial = false)
		{
			Properties eventProperties =
				new Properties {
				{ "default_language", defaultLanguage ? True : False },
				{ "is_classic", True },
				{ "opponent", opponent },
				{ "games_active", gamesActive },
				{ "referral", referral },
				{ "tutorial", isTutorial }
			};
			LogEvent("gpy_create_game", eventProperties);
		}

		/// <summary>
		/// The flag is sent under the key "3crowns" as the string "true" or "false".
		/// </summary>
		public virtual void TurnFinished(bool wonThirdCharacterInFirstTurn)
		{
			Properties properties =
				new Properties {
					{ "3crowns", wonThirdCharacterInFirstTurn ? True : False}
				};
			LogEvent("gpy_turn_finished", properties);
		}

		/// <summary>
		/// Only a win is reported here: "match_result" is fixed to "won" and "type" to
		/// "game_finish". The opponent is reported as "random" or "friend", taken from the bool.
		/// </summary>
		public virtual void GameWon(TimeSpan totalDuration, int totalRoundsPlayed, int numberOfCharactersWon, bool opponentChosenRandomly, bool limitReached, int crownsEarned)
		{
			Properties eventProperties =
				new Properties {
				{ "type", "game_finish" },
				{ "total_time", totalDuration.ToHoursAndMinutes() },
				{ "total_rounds_played", totalRoundsPlayed },
				{ "characters_won", numberOfCharactersWon },
				{ "crowns_earned", crownsEarned },
				{ "limit_reached", limitReached },
				{ "match_result", "won" },
				{ "opponent", opponentChosenRandomly ? "random" : "friend" }
			};
			LogEvent("gpy_game_finish", eventProperties);
		}

		/// <summary>
		/// Passes null properties. LogEvent replaces them with an empty Properties before tagging.
		/// </summary>
		public virtual void ShowLanding()
		{
			LogEvent("cnv_show_landing", null);
		}

		public virtual void LandingLogIn(bool isSocial)
		{
			Properties eventProperties =
				new Properties {
				{ "social_login", isSocial ? True : False }
			};
			LogEvent("cnv_click_button", eventProperties);
		}

		/// <summary>
		/// Reuses the "social_login" key with the lowercased location name. The event name is the
		/// one listed in the AppsFlyer accept rule.
		/// </summary>
		public virtual void LinkSocialAccount(LinkSocialAccountLocation location)
		{
			Properties eventProperties =
				new Properties {
					{
						"social_login", location.ToString().ToLowerInvariant()
					}
				};
			LogEvent(CNV_SOCIAL_LOGIN_EVENT_NAME, eventProperties);
		}

		public virtual void GameResigned()
		{
			LogEvent("gpy_give_up");
		}

		public virtual void TurnResignPopup(bool accepted)
		{
			Properties eventProperties =
				new Properties {
					{ "confirmation", accepted ? True : False }
				};
			LogEvent("gpy_resign_turn", eventProperties);
		}

		/// <summary>
		/// "game_type" is always "classic" here, whatever mode the question came from. The rate and
		/// media type use their GetMetricsName values.
		/// </summary>
		public virtual void QuestionRated(bool correctGuess, QuestionRate questionRate, bool isCrownQuestion, QuestionType questionType, int guessElapsedTime)
		{
			Properties eventProperties =
				new Properties {
				{ "is_correct", correctGuess ? True : False},
				{ "rate", questionRate.GetMetricsName() },
				{ "media_type", questionType.GetMetricsName() },
				{ "game_type", "classic" },
				{ "guess_elapsed_time", guessElapsedTime },
				{ "is_crown_question", isCrownQuestion ? True : False }
			};
			LogEvent("gpy_question_rate", eventProperties);
		}

		/// <summary>
		/// Goes straight to the tagger instead of LogEvent. The tagger user id is therefore
		/// switched to the new id before the event, and no profile, A/B or email properties are
		/// refreshed for it.
		/// </summary>
		public virtual void RegisterNewUser(long newUserId)
		{
			tagger.SetUserId(newUserId.ToString());
			tagger.TagEvent("cnv_register_ok");
		}

		/// <summary>
		/// The category is sent as its lowercased enum name, while the power-up, payment source and
		/// mode use GetMetricsName.
		/// </summary>
		public virtual void UsePowerUp(PowerUp powerUpUsed, Category category, PaymentFrom paymentFrom, GameMode gameMode, string stepType)
		{
			Properties eventProperties =
				new Properties {
					{ "PU_type", powerUpUsed.GetMetricsName() },
					{ "question_category", category.ToString().ToLower() },
					{ "validation_used", paymentFrom.GetMetricsName() },
					{ "game_type", gameMode.GetMetricsName() }
				};
			// A null stepType leaves "is_crown_question" out of the event. Otherwise the
			// comparison with "CROWN" is exact and case-sensitive, so "crown" gives "false".
			if (stepType != null)
			{
				eventProperties.Add("is_crown_question", stepType == "CROWN" ? True : False);
			}
			LogEvent("gpy_use_pu", eventProperties);
		}

		public virtual void NotEnoughGold()
		{
			LogEvent("gpy_out_of_gold");
		}

		/// <summary>
		/// Builds RevenueProperties from the three values and hands them straight to the tagger,
		/// without LogEvent's user set-up.
		/// </summary>
		public virtual void LogRevenueEvent(string productId, int quantity, double price)
		{
			RevenueProperties properties = RevenueProperties.With(productId, quantity, price);
			tagger.TagRevenueEvent(properties);
		}

		/// <summary>
		/// Lets through about one call in a hundred. BannerLoad and the interstitial and
		/// rewarded-video request events use it, so their reported counts are roughly a hundredth
		/// of the real number.
		/// </summary>
		public void LogSampledEvent(string eventName, Properties eventProperties = null)
		{
			// The integer overload of UnityEngine.Random.Range excludes its upper bound, so it
			// returns 0 to 99. Only 0 passes, which gives a 1 in 100 chance.
			bool sample = UnityEngine.Random.Range(0, 100) == 0;
			if (sample)
			{
				LogEvent(eventName, eventProperties);
			}
		}

		/// <summary>
		/// Every call refreshes user data before tagging. First comes the user id, if there is one,
		/// then the profile properties and A/B tag, if there is a profile, then email on every
		/// call. Because of this order the event is tagged under the current id and properties.
		/// </summary>
		public void LogEvent(string eventName, Properties eventProperties = null)
		{
			// Do runs the lambda only when GetId holds a value. With no id, the tagger keeps
			// whatever id it was last given.
			playerDetails.GetId().Do(id =>
			{
				tagger.SetUserId(id.ToString());
			});

			// All profile-based properties, including the A/B tag below, are set only when a
			// profile is present.
			playerDetails.GetProfile().Do(profile =>
			{
				// "has_clan" and "is_vip" are read from playerDetails, not from the profile. They
				// are boxed bools, so the null filter never drops them.
				Properties userData = new Properties
				{
					{ "username", profile.Username },
					{ "is_social", profile.IsFromFacebook ? True : False },
					{ "facebook_name", profile.FacebookName },
					{ "days_since_join", profile.DaysSinceJoin },
					{ "has_clan", playerDetails.HasTeam() },
					{ "is_vip", playerDetails.IsVip() }
				};

				// Sits inside the profile lambda. A player with an A/B tag but no loaded profile
				// gets no "ab_test_group" property from this call.
				playerDetails.GetABTestingTag().Do(tag =>
				{
					tagger.SetUserProperty("ab_test_group", tag.ToString());
				});

				// Drops null profile fields before they reach the tagger. For example, a null
				// FacebookName removes "facebook_name", and the rest are sent.
				Properties userDataWithoutNullValues = FilterNullProperties(userData);
				tagger.SetUserProperties(userDataWithoutNullValues);
			});

			// Runs whether or not a profile exists. The email is passed as GetEmail returns it,
			// with no null filtering.
			SetUserProperty("email", playerDetails.GetEmail());

			// Callers may pass null properties; the tagger then always receives an empty
			// Properties instead.
			tagger.TagEvent(eventName, eventProperties ?? new Properties());
		}

		/// <summary>
		/// Passes straight to the tagger. LogEvent uses it for "email", and it is also the
		/// UserPropertyLogger entry point.
		/// </summary>
		public void SetUserProperty(string key, object value)
		{
			tagger.SetUserProperty(key, value);
		}

		/// <summary>
		/// Builds a new Properties holding only the entries whose value is not null; the input is
		/// left unchanged. For example, {username: "a", facebook_name: null} gives {username: "a"},
		/// and an empty input gives an empty result.
		/// </summary>
		private static Properties FilterNullProperties(Properties properties)
		{
			Properties newProperties = new Properties();
			foreach (KeyValuePair<string, object> property in properties.Data)
			{
				if (property.Value != null)
					newProperties.Add(property.Key, property.Value);
			}
			return newProperties;
		}

		/// <summary>
		/// "tower_level" is always the literal "(none)".
		/// </summary>
		public virtual void ShowSecondChanceModal(Placement placement)
		{
			Properties properties =
				new Properties {
					{ "placement", placement.GetMetricsName() },
					{ "tower_level", "(none)" }
				};
			LogEvent("gpy_second_chance", properties);
		}

		/// <summary>
		/// The same fixed "(none)" tower level applies here, and "validation" is fixed to "video".
		/// </summary>
		public virtual void UseSecondChance(Placement placement)
		{
			Properties properties =
				new Properties {
					{ "placement", placement.GetMetricsName() },
					{ "tower_level", "(none)" },
					{ "validation", "video" }
				};
			LogEvent("mon_get_second_chance", properties);
		}

		public virtual void UseSecondChanceConfirmation(Placement placement)
		{
			Properties properties =
				new Properties {
					{ "placement", placement.GetMetricsName() },
					{ "validation", "video" }
				};
			LogEvent("mon_get_second_chance_confirmation", properties);
		}

		/// <summary>
		/// This method and the two after it share the event "gpy_another_chance". Only "type" tells
		/// them apart: "gold", "video" or "both". The video-only variant sends no amount or
		/// times_shown.
		/// </summary>
		public virtual void ShowAnotherChanceModal(Placement placement, int goldCost, int timesShown)
		{
			Properties properties =
				new Properties {
					{ "placement", placement.GetMetricsName() },
					{ "amount", goldCost },
					{ "times_shown", timesShown},
					{ "type", "gold"}
				};
			LogEvent("gpy_another_chance", properties);
		}

		public virtual void ShowAnotherChanceModalByVideo(Placement placement)
		{
			Properties properties =
				new Properties
				{
					{ "placement", placement.GetMetricsName() },
					{ "type", "video" }
				};
			LogEvent("gpy_another_chance", properties);
		}

		public virtual void ShowAnotherChanceModalByVideoOrGold(Placement placement, int goldCost, int timesShown)
		{
			Properties properties =
				new Properties
				{
					{ "placement", placement.GetMetricsName() },
					{ "amount", goldCost },
					{ "times_shown", timesShown },
					{ "type", "both" }
				};
			LogEvent("gpy_another_chance", properties);
		}

		/// <summary>
		/// Takes its placement from the caller, unlike UseAnotherChanceFromStreaksMode, which fixes
		/// it to StreaksMode and adds stage and streak.
		/// </summary>
		public virtual void UseAnotherChance(int timesUsed, int value, Placement placement)
		{
			Properties properties =
				new Properties {
					{ "placement", placement.GetMetricsName() },
					{ "amount", value },
					{ "times_used", timesUsed}
				};
			LogEvent("mon_get_another_chance", properties);
		}

		public virtual void UseAnotherChanceFromStreaksMode(int timesUsed, int value, int stage, int streak)
		{
			Properties properties =
				new Properties {
					{ "placement", Placement.StreaksMode.GetMetricsName() },
					{ "amount", value },
					{ "times_used", timesUsed},
					{ "stage", stage },
					{ "streak", streak}
				};
			LogEvent("mon_get_another_chance", properties);
		}

		/// <summary>
		/// Sampled at about 1%, while BannerClicked below is logged on every call.
		/// </summary>
		public void BannerLoad(BannerPlacementId placement, bool success)
		{
			Properties eventProperties =
				new Properties {
				{ "placement", placement.GetMetricsName() },
				{ "success", success}
			};
			LogSampledEvent("mon_banner_load", eventProperties);
		}

		public void BannerClicked(BannerPlacementId placement)
		{
			Properties eventProperties =
				new Properties {
				{ "placement", placement.GetMetricsName() }
			};
			LogEvent("mon_banner_clicked", eventProperties);
		}

		/// <summary>
		/// This event and the request-error event below are sampled. Interstitial closed, shown and
		/// UA-shown events are logged on every call.
		/// </summary>
		public void InterstitialRequested(Placement placement)
		{
			Properties eventProperties =
				new Properties {
				{ "placement", placement.GetMetricsName() }
			};
			LogSampledEvent("mon_interstitial_request_success", eventProperties);
		}

		public void InterstitialRequestError(Placement placement, string error)
		{
			Properties eventProperties =
				new Properties {
					{ "placement", placement.GetMetricsName()},
					{ "error", error}
				};
			LogSampledEvent("mon_interstitial_request_error", eventProperties);
		}

		public void InterstitialClosed(Placement placement)
		{
			Properties eventProperties =
				new Properties {
				{ "placement", placement.GetMetricsName() }
			};
			LogEvent("mon_interstitial_closed", eventProperties);
		}

		public void InterstitialShown(Placement placement, bool success)
		{
			Properties eventProperties =
				new Properties {
					{ "placement", placement.GetMetricsName() },
					{ "success", success}
				};
			LogEvent("mon_interstitial", eventProperties);
		}

		/// <summary>
		/// Uses the event name listed in the AppsFlyer accept rule.
		/// </summary>
		public void InterstitialShownForUA(Placement placement)
		{
			Properties eventProperties =
				new Properties {
					{ "placement", placement.GetMetricsName() }
				};
			LogEvent(MON_INTERSTITIAL_UA_EVENT_NAME, eventProperties);
		}

		/// <summary>
		/// Crowns are reported under "crowns_earned", the same key the game-finish events use.
		/// Every other currency uses its GetMetricsName value.
		/// </summary>
		private static string MetricNameFor(global::Garvotor.Sylania.LuckySpin.Core.Domain.Reward reward)
		{
			return reward.currency == Currency.Crowns ? "crowns_earned" : reward.currency.GetMetricsName();
		}

		public virtual void WelcomeStreaksMode()
		{
			LogEvent("gpy_str_click_button");
		}

		public virtual void StartStreaksMode()
		{
			LogEvent("gpy_str_start_game");
		}

		public virtual void LeaveStreaksMode()
		{
			LogEvent("gpy_str_close_welcome");
		}

		/// <summary>
		/// Reports where a streaks game ended: the streak reached, the goal and the stage.
		/// </summary>
		public virtual void EndStreaksModeGame(int streak, int goal, int stage)
		{
			Properties eventProperties =
				new Properties {
					{ "streak", streak },
					{ "stage", stage },
					{ "goal", goal }
				};
			LogEvent("gpy_str_show_end", eventProperties);
		}

		/// <summary>
		/// Same fields as EndStreaksModeGame, plus crowns earned and a fixed "type" of
		/// "str_stage_completed".
		/// </summary>
		public virtual void CompleteStreaksModeGame(int streak, int goal, int stage, int crownsEarned)
		{
			Properties eventProperties =
				new Properties {
					{"streak", streak},
					{"stage", stage},
					{ "goal", goal },
					{ "crowns_earned", crownsEarned},
					{"type","str_stage_completed"}
				};
			LogEvent("gpy_str_stage_completed", eventProperties);
		}

		/// <summary>
		/// The roulette type is sent as its lowercased enum name.
		/// </summary>
		public virtual void RoulettePopupShown(RewardRoulette.Core.Domain.RouletteType type, int spinNumber)
		{
			Properties eventProperties =
				new Properties {
				{ "type", type.ToString().ToLower() },
				{ "screen_number", spinNumber }
			};
			LogEvent("gpy_rlt_show_popup", eventProperties);
		}

		/// <summary>
		/// The reward type is sent as its lowercased enum name. The bool marks whether the roulette
		/// was a video roulette.
		/// </summary>
		public virtual void RouletteRewardReceived(RewardRoulette.Core.Domain.RewardType type, int quantity, int spinNumber, bool isVideoRoulette)
		{
			Properties eventProperties =
				new Properties {
				{ "reward", type.ToString().ToLower() },
				{ "amount", quantity },
				{ "screen_number", spinNumber },
				{ "video", isVideoRoulette }
			};
			LogEvent("gpy_rlt_reward_received", eventProperties);
		}

		/// <summary>
		/// "screen_number" is always the string "1" here, while the two roulette methods above send
		/// it as an int.
		/// </summary>
		public virtual void RouletteWasCancelled()
		{
			Properties eventProperties =
				new Properties {
				{ "screen_number", "1" }
			};
			LogEvent("gpy_rlt_close_popup", eventProperties);
		}

		/// <summary>
		/// The event name is AdErrorKey, so the error rule tied to amplitudeTagger matches it.
		/// GenericError and TranslatorKeyNotFound follow the same pattern with their own keys.
		/// </summary>
		public void AdError(string exceptionMessage, string stackTrace)
		{
			Properties eventProperties =
				new Properties {
				{ "exception_message", exceptionMessage },
				{ "stacktrace", stackTrace}
			};
			LogEvent(AdErrorKey, eventProperties);
		}

		public void GenericError(string cause, string message)
		{
			Properties eventProperties =
				new Properties {
					{ "cause", cause },
					{ "message", message }
				};
			LogEvent(GenericErrorKey, eventProperties);
		}

		public void UnexpectedError(string message, string stackTrace)
		{
			Properties properties =
				new Properties {
				{"error", message},
				{"stack_trace", stackTrace}
				};
			LogEvent("tec_unexpected_error", properties);
		}

		/// <summary>
		/// The response code is sent as a long next to the raw body, message and stack trace.
		/// </summary>
		public void HttpError(long responseCode, string httpBody, string message, string stackTrace)
		{
			Properties properties =
				new Properties {
				{"error", message},
				{"stack_trace", stackTrace},
				{"http_code", responseCode},
				{"http_body", httpBody}
				};
			LogEvent("tec_http_error", properties);
		}

		/// <summary>
		/// Copies the MissionCollectLogData fields into the event as they are. Null values in data
		/// are not filtered, since FilterNullProperties only applies to the profile properties in
		/// LogEvent.
		/// </summary>
		public virtual void MissionCollect(long missionId, int taskOrdinal, bool wonMission, MissionCollectLogData data)
		{
			Properties properties =
				new Properties {
					{ "crowns_earned", data.CrownsEarned },
					{ "type", "mis_collect"},
					{ "task_position", taskOrdinal },
					{ "mission_id",  missionId},
					{ "action", "collect"},
					{ "won_mission" , wonMission ? True : False },
					{ "event_type", data.EventType },
					{ "target", data.Target},
					{ "source", data.Source},
					{ "params", data.SpecialParameter}
				};
			LogEvent("gpy_mis_collect", properties);
		}

		public virtual void ResetPassword()
		{
			LogEvent("cnv_password_recovery");
		}

		/// <summary>
		/// The event name is built from the tab: "nav_view_" plus the lowercased enum name, so a
		/// member named Home would give "nav_view_home". Without the badge flag the properties stay
		/// null, and LogEvent sends an empty set.
		/// </summary>
		public virtual void ShowNavigationTab(DockLocation tab, bool sendBadgeParameter)
		{
			Properties eventProperties = null;

			if (sendBadgeParameter)
			{
				eventProperties = new Properties
				{
					{ "highlight", "badge" }
				};
			}
			LogEvent("nav_view_" + tab.ToString().ToLower(), eventProperties);
		}

		/// <summary>
		/// Both overloads send "cnv_login_button". This one sends "automatic", and the overload
		/// below sends the error reason's metrics name.
		/// </summary>
		public virtual void LogInWithEmail()
		{
			SendLogInWithEmailMetric("automatic");
		}

		public virtual void LogInWithEmail(LoginErrorReason loginError)
		{
			SendLogInWithEmailMetric(loginError.GetMetricsName());
		}

		private void SendLogInWithEmailMetric(string loginCase)
		{
			Properties eventProperties =
				new Properties {
				{ "login", loginCase }
			};
			LogEvent("cnv_login_button", eventProperties);
		}

		public virtual void SocialUnlink()
		{
			LogEvent("cnv_social_logout");
		}

		/// <summary>
		/// This method and the request-error one below are sampled at about 1%. The shown, closed
		/// and no-fill video events that follow are logged on every call.
		/// </summary>
		public virtual void RewardedVideoRequested(string placement)
		{
			Properties eventProperties =
				new Properties {
					{ "placement", placement }
				};
			LogSampledEvent("mon_rewarded_video_request_success", eventProperties);
		}

		public virtual void RewardedVideoRequestError(string placement, string error)
		{
			Properties eventProperties =
				new Properties {
					{ "placement", placement },
					{ "error", error }
				};
			LogSampledEvent("mon_rewarded_video_request_error", eventProperties);
		}

		public void VideoRewardShown(string placement, bool success)
		{
			Properties eventProperties =
				new Properties {
					{ "placement", placement },
					{ "success", success }
				};
			LogEvent("mon_rewarded_video_shown", eventProperties);
		}

		public virtual void RewardedVideoClosed(string placement, bool watched)
		{
			Properties eventProperties =
				new Properties {
					{ "placement", placement },
					{ "watched", watched }
				};
			LogEvent("mon_rewarded_video_closed", eventProperties);
		}

		public virtual void VideoRewardNotAvailable(string placement)
		{
			Properties eventProperties =
				new Properties {
					{ "placement", placement }
				};
			LogEvent("mon_nofill_video_reward", eventProperties);
		}

		/// <summary>
		/// Earned events carry no "referral"; only CurrencySpent passes a location.
		/// </summary>
		public virtual void CurrencyEarned(Currency currency, int amount, int balance, AddCurrency.Concept concept)
		{
			EconomyCurrency("ecn_currency_earned", currency, amount, balance, concept.GetMetricsName());
		}

		/// <summary>
		/// Only currencies that are not power-ups and not Lives are reported. For those, neither
		/// the spend event nor the balance update in EconomyCurrency happens.
		/// </summary>
		public virtual void CurrencySpent(Currency currency, int amount, int balance, SubstractReason reason, SubstractedAt location)
		{
			if (!currency.IsPowerUp() && currency != Currency.Lives)
			{
				EconomyCurrency("ecn_currency_spent", currency, amount, balance, reason.GetMetricsName(), location.GetMetricsName());
			}
		}

		public virtual void ShowCharacterDetail(bool isLocked, int currentLevel)
		{
			Properties eventProperties =
				new Properties {
					{ "status", isLocked ? "lock" : "unlock" },
					{ "level", currentLevel }
				};
			LogEvent("gpy_meta_tap_icons", eventProperties);
		}

		/// <summary>
		/// The event name is in the AppsFlyer accept rule. "collection" carries the stage number.
		/// </summary>
		public virtual void ProgressLevelUp(int currentLevel, int stageNumber, int reward)
		{
			Properties eventProperties =
				new Properties {
					{ "level", currentLevel },
					{ "collection", stageNumber },
					{ "reward", reward}
				};
			LogEvent(LEVEL_UP_EVENT_NAME, eventProperties);
		}

		public virtual void UnlockCollectionProgress(int stageNumber)
		{
			Properties eventProperties =
				new Properties {
					{ "collection", stageNumber },
				};
			LogEvent("gpy_meta_unlock_collection", eventProperties);
		}

		/// <summary>
		/// Sets two user properties and logs no event.
		/// </summary>
		public virtual void ProgressBalance(int currentLevel, int crowns)
		{
			tagger.SetUserProperty("level", currentLevel);
			tagger.SetUserProperty("crowns_balance", crowns);
		}

		/// <summary>
		/// Stores the offset string as given, as a user property only.
		/// </summary>
		public virtual void UserTimeZone(string timeZoneOffset)
		{
			tagger.SetUserProperty("time_zone", timeZoneOffset);
		}

		public void LowMemory()
		{
			LogEvent("tec_low_memory");
		}

		/// <summary>
		/// "tutorial" defaults to false for callers that don't pass it.
		/// </summary>
		public virtual void BattleGameStarted(BattleMatchMode battleMatchMode, bool isTutorial = false)
		{
			Properties properties =
				new Properties {
					{ "battle_mode", battleMatchMode.GetMetricsName()},
					{ "tutorial", isTutorial }
				};
			LogEvent("gpy_btl_started", properties);
		}

		public virtual void BattleGameResumed()
		{
			LogEvent("gpy_btl_resumed");
		}

		public virtual void BattleQuestionAborted()
		{
			LogEvent("gpy_btl_question_aborted");
		}

		/// <summary>
		/// Combines the battle state, the player's and the opponent's standing, and the running
		/// answer totals into one "gpy_btl_streak" event. The category is sent as its lowercased
		/// name.
		/// </summary>
		public virtual void BattleStreak(long battleId, bool hasOpponent, int streak, int currentPlayerChances, int remainingSeconds,
		                                 Category category, BattleMatchMode battleMode, int totalAnswersCorrect,int totalAnswersIncorrect)
		{
			Properties properties =
				new Properties {
					{ "battleId", battleId},
					{ "oponent_assigned", hasOpponent },
					{ "streak", streak },
					{ "category", category.ToString().ToLower() },
					{ "remaining_chances", currentPlayerChances },
					{ "remaining_seconds", remainingSeconds },
					{ "battle_mode", battleMode.GetMetricsName()},
					{ "answers_correct", totalAnswersCorrect},
					{ "answers_incorrect", totalAnswersIncorrect}
				};
			LogEvent("gpy_btl_streak", properties);
		}

		/// <summary>
		/// Sends 23 properties. There are 11 battle fields, plus one per category for each side:
		/// History, Geography, Arts, Sports, Entertainment and Science, read from playerScores and
		/// opponentScores.
		/// </summary>
		public virtual void BattleFinished(long battleId, long opponentId, string state, string reason, int remainingChances, int remainingOpponentChances,
			int crownsEarned, bool crownsLimitReached, BattleMatchMode battleMode, int opponentElo, int eloEarned,
		                                   Collections.Map<Category, int> playerScores, Collections.Map<Category, int> opponentScores)
		{
			Properties eventProperties =
				new Properties {
					{ "battle_id", battleId },
					{ "state", state },
					{ "reason", reason },
					{ "remaining_chances", remainingChances},
					{ "type", "btl_finished" },
					{ "crowns_earned", crownsEarned },
					{ "limit_reached", crownsLimitReached },
					{ "opponent_remaining_chances", remainingOpponentChances },
					{ "battle_mode", battleMode.GetMetricsName()},
					{ "opponent_elo", opponentElo},
					{ "elo_earned", eloEarned},
					{ "result_history", playerScores[Category.History]},
					{ "result_geography", playerScores[Category.Geography]},
					{ "result_arts", playerScores[Category.Arts]},
					{ "result_sports", playerScores[Category.Sports]},
					{ "result_entertainment", playerScores[Category.Entertainment]},
					{ "result_science", playerScores[Category.Science]},
					{ "result_history_opponent", opponentScores[Category.History]},
					{ "result_geography_opponent", opponentScores[Category.Geography]},
					{ "result_arts_opponent", opponentScores[Category.Arts]},
					{ "result_sports_opponent", opponentScores[Category.Sports]},
					{ "result_entertainment_opponent", opponentScores[Category.Entertainment]},
					{ "result_science_opponent", opponentScores[Category.Science]}
				};
			LogEvent("gpy_btl_finished", eventProperties);
		}

		/// <summary>
		/// Passes an explicit empty Properties; this has the same effect as passing null.
		/// </summary>
		public virtual void BattleConcurrentUpdate()
		{
			Properties eventProperties = new Properties();
			LogEvent("tec_btl_concurrent_update", eventProperties);
		}

		public virtual void BattleAdsConfigParseError()
		{
			Properties eventProperties = new Properties();
			LogEvent("tec_btl_ads_parse_error", eventProperties);
		}

		/// <summary>
		/// Reports what was left when the player backed out of a battle: both sides' chances,
		/// whether an opponent was assigned, and the seconds remaining.
		/// </summary>
		public virtual void ExitBattle(int remainingChances, int remainingOpponentChances,
									   bool hasOpponent, int secondsLeft, BattleMatchMode battleMode)
		{
			Properties properties =
				new Properties {
					{ "remaining_chances", remainingChances },
					{ "opponent_remaining_chances", remainingOpponentChances },
					{ "oponent_assigned", hasOpponent },
					{ "remaining_seconds", secondsLeft },
					{ "battle_mode", battleMode.GetMetricsName()}
				};
			LogEvent("gpy_btl_back_button", properties);
		}

		/// <summary>
		/// Shared by earned and spent events. "referral" is added only when one is given.
		/// </summary>
		void EconomyCurrency(string eventName, Currency currency, int amount, int balance, string source, string referral = null)
		{
			Properties properties =
				new Properties {
					{ "type", currency.GetMetricsName() },
					{ "amount", amount},
					{ "source", source}
				};
			if (referral != null)
				properties.Add("referral", referral);

			// Updates the balance user property before the event is tagged, so the event goes out
			// with the new balance already set.
			SetCurrencyBalance(currency, balance);
			LogEvent(eventName, properties);
		}

		/// <summary>
		/// Goes straight to the tagger. The property key comes from CurrencyBalanceProperty.
		/// </summary>
		public virtual void SetCurrencyBalance(Currency currency, int balance)
		{
			tagger.SetUserProperty(CurrencyBalanceProperty(currency), balance);
		}

		public virtual void SetEloBalance(int balance)
		{
			tagger.SetUserProperty("elo_balance", balance);
		}

		/// <summary>
		/// Appends "_balance" to the currency's metrics name, so a metrics name "x" gives the key
		/// "x_balance".
		/// </summary>
		string CurrencyBalanceProperty(Currency currency)
		{
			return currency.GetMetricsName() + "_balance";
		}

		/// <summary>
		/// Wraps the caller's dictionary in Properties and sends it through LogEvent, so user data
		/// is refreshed like for any other event.
		/// </summary>
		public void TrackSocialModuleEvent(string eventName, Dictionary<string, object> parameters)
		{
			var properties = new Properties(parameters);
			LogEvent(eventName, properties);
		}

		public virtual void ShowOutOfLives(OutOfLivesReferral referral, bool showVideoRewardButton)
		{
			Properties properties =
				new Properties {
					{ "referral", referral.GetMetricsName()},
					{ "video_reward_button_show", showVideoRewardButton}
				};
			LogEvent("gpy_out_of_lives", properties);
		}

		/// <summary>
		/// Logged under TranslatorKeyNotFoundKey, which the constructor registers as a rule for
		/// amplitudeTagger.
		/// </summary>
		public virtual void TranslatorKeyNotFound(string key)
		{
			Properties properties =
				new Properties {
					{ "key", key }
				};
			LogEvent(TranslatorKeyNotFoundKey, properties);
		}

		/// <summary>
		/// Builds the same properties as TradeMinishopItem but under a "gpy_" event instead of
		/// "mon_". Category and crown flag are added only when the referral is Match.
		/// </summary>
		public virtual void AttemptToTradeMinishopItem(Category category, bool isCrownQuestion,
			Currency exchangedItem, MinishopReferral referral)
		{
			Properties properties =
				new Properties {
					{ "type",  miniShopItemsNames.Get(exchangedItem).OrElse(string.Empty)},
					{ "referral", referral.GetMetricsName()}
				};

			if (referral == MinishopReferral.Match)
			{
				properties.Add("category", category.ToString().ToLower());
				properties.Add("is_crown_question", isCrownQuestion);
			}

			LogEvent("gpy_trade_pu", properties);
		}

		public virtual void TradeMinishopItem(Category category, bool isCrownQuestion,
			Currency exchangedItem, MinishopReferral referral)
		{
			Properties properties =
				new Properties {
					{ "type",  miniShopItemsNames.Get(exchangedItem).OrElse(string.Empty)},
					{ "referral", referral.GetMetricsName()}
				};

			if (referral == MinishopReferral.Match)
			{
				properties.Add("category", category.ToString().ToLower());
				properties.Add("is_crown_question", isCrownQuestion);
			}

			LogEvent("mon_trade_pu", properties);
		}

		/// <summary>
		/// The step name comes from TutorialStepMapper, not from the enum member's name.
		/// </summary>
		public virtual void ShowTutorialStep(TutorialStep key)
		{
			Properties properties =
				new Properties {
					{ "key", TutorialStepMapper.GetStepName(key) }
				};
			LogEvent("nav_tutorial", properties);
		}

		public virtual void FriendInvitation()
		{
			LogEvent("soc_friend_invitation");
		}

		public virtual void ConfirmFriendInvitation()
		{
			LogEvent("soc_confirm_friend_invitation");
		}

		public virtual void ShowCollectionsScreen()
		{
			LogEvent("nav_collections");
		}

		/// <summary>
		/// The four games navigation methods after this one send the location's reported name as
		/// "referral". The classic, battle and open events also send a "tutorial" bool that
		/// defaults to false.
		/// </summary>
		public virtual void ClickClassicGameButton(GamesNavigationLocation location, bool tutorial = false)
		{
			Properties properties =
				new Properties {
					{ "referral", location.GetMetricsName() },
					{ "tutorial", tutorial}
				};

			LogEvent("nav_games_classic", properties);
		}

		public virtual void ClickStreaksGameButton(GamesNavigationLocation location)
		{
			Properties properties =
				new Properties {
					{ "referral", location.GetMetricsName() }
				};

			LogEvent("nav_games_streaks", properties);
		}

		public virtual void ClickBattleGameButton(GamesNavigationLocation location, bool tutorial = false)
		{
			Properties properties =
				new Properties {
					{ "referral", location.GetMetricsName() },
					{ "tutorial", tutorial}
				};

			LogEvent("nav_games_battle", properties);
		}

		public virtual void OpenGamesPopup(GamesNavigationLocation location, bool tutorial = false)
		{
			Properties properties =
				new Properties {
					{ "referral", location.GetMetricsName() },
					{ "tutorial", tutorial}
				};

			LogEvent("nav_games_open", properties);
		}

		public virtual void CloseGamesPopup(GamesNavigationLocation location)
		{
			Properties properties =
				new Properties {
					{ "referral", location.GetMetricsName() }
				};

			LogEvent("nav_games_close", properties);
		}

		/// <summary>
		/// Sends a named duration in milliseconds as a generic "tec_time_log" event.
		/// </summary>
		public void LogTime(string name, long elapsedMs)
		{
			Properties properties =
				new Properties {
					{ "event", name },
					{ "time", elapsedMs }
				};

			LogEvent("tec_time_log", properties);
		}

		public virtual void UserWithoutCountry()
		{
			LogEvent("tec_user_without_country");
		}

		/// <summary>
		/// Each GDPR step sends its own event with no properties.
		/// </summary>
		public virtual void GdprShow()
		{
			LogEvent("cnv_gdpr_show");
		}


		public virtual void GdprTerms()
		{
			LogEvent("cnv_gdpr_terms");
		}

		public virtual void GdprAccept()
		{
			LogEvent("cnv_gdpr_accept");
		}

		/// <summary>
		/// Uses the event name listed in the AppsFlyer accept rule.
		/// </summary>
		public virtual void TutorialCompleted()
		{
			LogEvent(NAV_TUTORIAL_COMPLETED_EVENT_NAME);
		}

		/// <summary>
		/// The video button counts as shown for every choice except NotOffered. A Canceled choice
		/// also logs a second event, which follows this one.
		/// </summary>
		public virtual void WinCharacter(Category category, int crownsEarned, bool limitReached, VideoRewardChoice videoRewardOffered)
		{
			bool showVideoRewardButton =  videoRewardOffered != VideoRewardChoice.NotOffered;

			Properties properties =
				new Properties {
					{ "category", category.ToString().ToLower()},
					{ "type", "win_character" },
					{ "crowns_earned", crownsEarned },
					{ "limit_reached", limitReached },
					{ "video_reward_button_show", showVideoRewardButton},
				};

			LogEvent("gpy_win_character", properties);

			if (videoRewardOffered == VideoRewardChoice.Canceled)
				CancelClassicVideoReward(RewardReferral.ClassicModeBoardVideo);
		}

		public virtual void CancelClassicVideoReward(RewardReferral referral)
		{
			Properties properties =
				new Properties {
					{ "type", referral.GetMetricsName() }
				};

			LogEvent("video_reward_not_finished", properties);
		}

		/// <summary>
		/// Only reward items named "crown" or "live" are reported, as "crowns_earned" and "lives".
		/// Any other item name finds no entry in the map and is skipped.
		/// </summary>
		public virtual void MonetizationClassicVideoReward(RewardReferral referral, global::Garvotor.Sylania.VideoReward.Core.Domain.Reward rewards)
		{
			Properties rewardProperties = new Properties
			{
				{"type", referral.GetMetricsName()},
			};
			var metricsItemNameByItemName = Collections.Map.Of(
				Collections.Entry.Create("crown", "crowns_earned"),
				Collections.Entry.Create("live", "lives")
			);

			var rewardsItems = rewards.items;
			// Each key comes from rewardsItems.Keys(), so the Get below reads an entry that
			// exists.
			foreach (var itemName in rewardsItems.Keys())
			{
				metricsItemNameByItemName.Get(itemName).Do(metricsItemName =>
				{
					rewardProperties.Add(metricsItemName, rewardsItems.Get(itemName).Value);
				});
			}

			LogEvent("mon_video_reward", rewardProperties);
		}

		/// <summary>
		/// This method and the cancel and reject methods below share creator, guest and invitation
		/// ids. Each one adds its own field: referral, whether the guest had already accepted, or a
		/// reason.
		/// </summary>
		public virtual void StartInvitation(long guestId, long creatorId, long invitationId, InvitationReferral invitationReferral)
		{
			var properties = new Properties {
				{ "user_creator", creatorId},
				{ "user_guest", guestId},
				{ "invitation_id", invitationId},
				{ "referral", invitationReferral.GetMetricsName()}
			};

			LogEvent("gpy_btl_invite", properties);
		}

		public virtual void CancelInvitation(long guestId, long creatorId, long invitationId, bool guestAlreadyAccepted)
		{
			var properties = new Properties {
				{ "user_creator", creatorId},
				{ "user_guest", guestId},
				{ "invitation_id", invitationId},
				{ "guest_already_accepted", guestAlreadyAccepted}
			};

			LogEvent("gpy_btl_cancel", properties);
		}

		public virtual void RejectInvitation(long guestId, long creatorId, long invitationId, string reason)
		{
			var properties = new Properties {
				{ "user_creator", creatorId},
				{ "user_guest", guestId},
				{ "invitation_id", invitationId},
				{ "reason", reason}
			};

			LogEvent("gpy_btl_reject", properties);
		}

		/// <summary>
		/// Sends the setting's metrics name with its new on/off state.
		/// </summary>
		public virtual void SettingChanged(bool active, ToggleProperty setting)
		{
			Properties properties = new Properties
			{
				{"active", active},
				{"setting", setting.GetMetricsName() }
			};
			LogEvent("cnv_stn_changed", properties);
		}

		/// <summary>
		/// Adds one property per reward, keyed by MetricNameFor, to a fixed "lucky_spin" type. The
		/// reward_type is the slot name, and spin_try defaults to 1.
		/// </summary>
		public virtual void MonetizationLuckySpinReward(List<global::Garvotor.Sylania.LuckySpin.Core.Domain.Reward> rewards, string slotName, int spinsAmount = 1)
		{
			Properties rewardProperties = new Properties
			{
				{ "type", "lucky_spin" },
				{ "reward_type", slotName },
				{ "spin_try", spinsAmount },
			};

			rewards.ForEach(reward => rewardProperties.Add(MetricNameFor(reward), reward.amount));

			LogEvent("mon_video_reward", rewardProperties);
		}

		public virtual void ShowLuckySpin(LuckySpinNavigationLocation location)
		{
			Properties properties = new Properties
			{
				{ "referral", location.GetMetricsName() }
			};
			LogEvent("nav_lucky_spin_view", properties);
		}

		/// <summary>
		/// The count is sent as a string, under a key that uses a hyphen.
		/// </summary>
		public virtual void LeaveLuckySpin(int spinAvailable)
		{
			LogEvent("nav_lucky_spin_back", new Properties { { "spins-available", spinAvailable.ToString() } });
		}

		public virtual void CloseLuckySpin()
		{
			LogEvent("nav_lucky_spin_close");
		}

		/// <summary>
		/// Only ReportType is converted to a string. The other fields are passed as they come, and
		/// nulls are not filtered.
		/// </summary>
		public void QuestionReport(QuestionReport questionReport)
		{
			Properties properties =
				new Properties
				{
					{ "question_id", questionReport.QuestionId},
					{ "report_type", questionReport.ReportType.ToString()},
					{ "language", questionReport.Language},
					{ "category", questionReport.Category},
					{ "media_type", questionReport.QuestionType}
				};

			LogEvent("gpy_question_report", properties);
		}

		/// <summary>
		/// Shares the "mon_video_reward" event with the classic and lucky-spin video rewards.
		/// "type" is set to "another_chance" to tell it apart.
		/// </summary>
		public virtual void MonetizationAnotherChanceReward(Placement referral)
		{
			Properties rewardProperties = new Properties
			{
				{ "type", "another_chance" },
				{ "placement", referral.GetMetricsName() },
			};
			LogEvent("mon_video_reward", rewardProperties);
		}

		/// <summary>
		/// This method and the six after it each send one fixed UA event with no properties.
		/// Deciding when a milestone is reached is left to the caller.
		/// </summary>
		public virtual void InterstitialShown10Times()
		{
			LogEvent(UA_INTERSTITIAL_10);
		}

		public virtual void InterstitialShown20Times()
		{
			LogEvent(UA_INTERSTITIAL_20);
		}

		public virtual void InterstitialShown50Times()
		{
			LogEvent(UA_INTERSTITIAL_50);
		}

		public virtual void VideoRewardShownFirstTime()
		{
			LogEvent(UA_VIDEO_REWARD_1);
		}

		public virtual void InterstitialClickedFirstTime()
		{
			LogEvent(UA_CLICK_INTERSTITIAL_1);
		}

		public virtual void VideoRewardClickedFirstTime()
		{
			LogEvent(UA_CLICK_VIDEO_REWARD_1);
		}

		public virtual void BannerClickedFirstTime()
		{
			LogEvent(UA_CLICK_BANNER_1);
		}

		/// <summary>
		/// The four counter methods send the caller's count under "count", using the UA counter
		/// event names listed in the AppsFlyer accept rule.
		/// </summary>
		public virtual void VideoRewardShownCounter(int counter)
		{
			Properties properties =
				new Properties {
					{ "count", counter}
				};
			LogEvent(UA_VIDEO_REWARD_COUNTER, properties);
		}

		public virtual void InterstitialClickedCounter(int counter)
		{
			Properties properties =
				new Properties {
					{ "count", counter}
				};
			LogEvent(UA_CLICK_INTERSTITIAL_COUNTER, properties);
		}

		public virtual void VideoRewardClickedCounter(int counter)
		{
			Properties properties =
				new Properties {
					{ "count", counter}
				};
			LogEvent(UA_CLICK_VIDEO_REWARD_COUNTER, properties);
		}

		public virtual void BannerClickedCounter(int counter)
		{
			Properties properties =
				new Properties {
					{ "count", counter}
				};
			LogEvent(UA_CLICK_BANNER_COUNTER, properties);
		}

		/// <summary>
		/// Builds the same RevenueProperties as LogRevenueEvent and tags them directly, without
		/// LogEvent's user set-up.
		/// </summary>
		public void TagRevenueEvent(string productId, int quantity, double price)
		{
			RevenueProperties properties = RevenueProperties.With(productId, quantity, price);
			tagger.TagRevenueEvent(properties);
		}

		/// <summary>
		/// Null Message or StackTrace values are replaced with placeholder text. The exception
		/// itself is dereferenced, so it must not be null.
		/// </summary>
		public virtual void LoadImageError(Exception exception)
		{
			Properties eventProperties =
				new Properties {
					{ "exception_message", exception.Message ?? "empty message" },
					{ "stacktrace", exception.StackTrace ?? "empty stacktrace" }
				};
			LogEvent(LoadImageErrorKey, eventProperties);
		}

		public void TrackRewardNotGranted()
		{
			LogEvent("tec_rewarded_video_closed_before_reward");
		}

		/// <summary>
		/// Sends the placement id and the error text for a rewarded video that could not be shown.
		/// </summary>
		public void TrackRewardedVideoFailedToShow(string placementId, string error)
		{
			Properties properties =
				new Properties {
					{ "placement_id", placementId },
					{ "error", error }
				};
			LogEvent("tec_rewarded_video_fail_to_show", properties);
		}

		public virtual void AdConfigurationLoaded(string source)
		{
			Properties eventProperties =
				new Properties {
					{ "source", source }
				};

			LogEvent("tec_ads_configuration_loaded", eventProperties);
		}

		/// <summary>
		/// Only reports the values as event properties; it does not change the tagger's user id.
		/// </summary>
		public virtual void GeneratedUserId(int userId, int userGroup)
		{
			Properties eventProperties =
				new Properties {
					{ "user_id", userId },
					{ "user_group", userGroup }
				};

            LogEvent("tec_generated_user_id", eventProperties);
        }

        /// <summary>
        /// Sends the source and placement where an ad was requested before initialization.
        /// </summary>
        public virtual void AdsNotInitialized(string source, string placement)
        {
				Properties eventProperties =
				new Properties {
					{ "source" , source},
					{ "placement", placement }
				};

            LogEvent("tec_ads_not_initialized", eventProperties);
        }

        public virtual void FailureToRetrieveTheAbTestingTagError()
        {
            LogEvent("tec_failure_to_retrieve_the_tag");
        }
	}
}
