/*
 * Turns the quests JSON payload into domain objects: Deserialize fills QuestsResponse and its
 * nested QuestResponse and RewardItemResponse records through Newtonsoft field mappings, and
 * ToCurrentQuests then converts them into a Maybe<CurrentQuests>. Each QuestResponse maps its type
 * string to a QuestType, then picks a concrete Quest class and a target for it. It also converts
 * the quest's rewards and drops reward entries of unknown type. A quest with an unrecognised type
 * converts to Nothing, and the quest list is combined from these per-quest results with Sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Collections;
using Garvotor.Sylania.Quests.Core.Domain;
using Garvotor.Sylania.Quests.Presentation;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Utils;
using Functional.Maybe;
using Newtonsoft.Json;
using static Functional.Maybe.MaybeConvertions;
using static Functional.Maybe.MaybeLinq;
using static Functional.Maybe.MaybeReturns;

namespace Garvotor.Sylania.Quests.Infrastructure
{
    public class QuestsResponse
    {
        [JsonProperty("quests")] public List<QuestResponse> Quests;

        /// <summary>
        /// Starts at -1, which marks "no countdown". Because of NullValueHandling.Ignore, a missing
        /// or null remaining_seconds leaves it at -1, and ToCurrentQuests turns any negative value
        /// into Nothing.
        /// </summary>
        [JsonProperty("remaining_seconds", NullValueHandling = NullValueHandling.Ignore)]
        public long RemainingSeconds = -1;

        [JsonProperty("is_new", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsNew;


        /// <summary>
        /// Returns whatever JsonConvert produces, with no validation; Quests stays null if the
        /// payload has no quests key.
        /// </summary>
        public static QuestsResponse Deserialize(string json)
        {
            var response = JsonConvert.DeserializeObject<QuestsResponse>(json);
            return response;
        }

        public Maybe<CurrentQuests> ToCurrentQuests()
        {
            // RemainingSeconds is passed as Nothing when negative and as a value when zero or
            // more; for example, -1 becomes Nothing and 3600 stays 3600. The result is Nothing
            // whenever GetQuests is Nothing.
            return GetQuests().Select(quests => new CurrentQuests(quests,
                RemainingSeconds.ToMaybe().Where(value => value >= 0),
                IsNew));
        }

        private Maybe<List<Quest>> GetQuests()
        {
            // A null Quests list gives Nothing; otherwise each entry's ToQuest result is combined
            // with Sequence.
            return Quests.ToMaybe()
                .SelectMany(questResponses =>
                    MaybeExtensions.Sequence(questResponses.Select(quest => quest.ToQuest())))
                .Select(quests =>
                {
                    // Zero converted quests are replaced by null rather than an empty list, so an
                    // empty set is not handed on as a quest list.
                    var result = quests.ToList();
                    return result.Any() ? result : null;
                });
        }

        public class QuestResponse
        {
            /// <summary>
            /// Translates the referral parameter into a QuestTarget; GetTarget falls back to
            /// NO_TARGET for strings not listed here.
            /// </summary>
            private readonly Map<string, QuestTarget> questTypesMap = Map.Of(
                Entry.Create("STREAKS", QuestTarget.STREAKS_MODE),
                Entry.Create("CLASSIC", QuestTarget.CLASSIC_MODE),
                Entry.Create("BATTLE", QuestTarget.BATTLE_MODE),
                Entry.Create("ANY", QuestTarget.ALL)
            );

            [JsonProperty("id")] public long Id;
            [JsonProperty("type")] public string Type;
            [JsonProperty("progress")] public int Progress;
            [JsonProperty("goal")] public int Goal;
            [JsonProperty("reward")] public List<RewardItemResponse> Reward;
            [JsonProperty("parameters")] public Dictionary<string, string> Parameters;

            public class RewardItemResponse
            {
                /// <summary>
                /// Only crown and ticket are recognised; GetReward drops reward entries whose type
                /// is anything else.
                /// </summary>
                private readonly Map<string, RewardType> rewardTypesMap = Map.Of(
                    Entry.Create("crown", RewardType.Crown),
                    Entry.Create("ticket", RewardType.Ticket)
                );

                [JsonProperty("type")] public string Item;
                [JsonProperty("quantity")] public int Quantity;

                public Maybe<RewardItem> ToRewardItem()
                {
                    return GetRewardType(Item).Select(type => new RewardItem(type, Quantity));
                }

                private Maybe<RewardType> GetRewardType(string item)
                {
                    return rewardTypesMap.Get(item);
                }
            }

            /// <summary>
            /// Unknown type strings give Nothing, so ToQuest yields no quest for them.
            /// </summary>
            private static Maybe<QuestType> GetType(string taskType)
            {
                switch (taskType)
                {
                    case "ANSWER_QUESTIONS":
                        return QuestType.Answer.ToMaybe();
                    case "CORRECT_ANSWER":
                        return QuestType.CorrectAnswer.ToMaybe();
                    case "CATEGORY_CORRECT_ANSWER":
                        return QuestType.CategoryCorrectAnswer.ToMaybe();
                    case "WIN_CHARACTER":
                        return QuestType.WinCharacter.ToMaybe();
                    case "WIN_CATEGORY_CHARACTER":
                        return QuestType.WinCategoryCharacter.ToMaybe();
                    case "STREAK_SINGLE_MODE":
                        return QuestType.StreakSingleMode.ToMaybe();
                    case "LUCKY_SPIN":
                        return QuestType.LuckySpin.ToMaybe();
                    case "TURN_SHIFT":
                        return QuestType.ShiftTurn.ToMaybe();
                    default:
                        return Maybe<QuestType>.Nothing;
                }
            }

            private QuestTarget GetTarget()
            {
                // Falls back to NO_TARGET when Parameters is null, has no referral key or holds an
                // unlisted value; for example, a referral of BATTLE gives BATTLE_MODE.
                return Parameters.ToMaybe()
                    .SelectMany(parameters => Map.ToMap(parameters).Get("referral"))
                    .SelectMany(targetString => questTypesMap.Get(targetString))
                    .OrElse(QuestTarget.NO_TARGET);
            }

            public Maybe<Quest> ToQuest()
            {
                return GetType(Type)
                    .Select(Quest);
            }

            private Quest Quest(QuestType type)
            {
                // Computed up front even though several branches below ignore it and use a fixed
                // target.
                var target = GetTarget();
                switch (type)
                {
                    case QuestType.StreakSingleMode:
                    {
                        // The streak parameter must be present and hold an integer, because
                        // int.Parse throws on non-numeric text.
                        var streak = int.Parse(GetParameter("streak"));
                        return new StreakQuest(Id, Progress, Goal, GetReward(), type, streak, target);
                    }
                    // Category-win quests always target classic mode, whatever the referral says,
                    // while category-answer quests below use the referral target.
                    case QuestType.WinCategoryCharacter:
                        return new CategoryQuest(Id, Progress, Goal, GetReward(), type, GetCategory(),
                            QuestTarget.CLASSIC_MODE);
                    case QuestType.CategoryCorrectAnswer:
                        return new CategoryQuest(Id, Progress, Goal, GetReward(), type, GetCategory(),
                            target);
                    // Turn-shift and character-win quests are fixed to classic mode, and
                    // lucky-spin quests are fixed to their own target.
                    case QuestType.ShiftTurn:
                    case QuestType.WinCharacter:
                        return new Quest(Id, Progress, Goal, GetReward(), type, QuestTarget.CLASSIC_MODE);
                    case QuestType.LuckySpin:
                        return new Quest(Id, Progress, Goal, GetReward(), type, QuestTarget.LUCKY_SPIN);
                    // The remaining types, Answer and CorrectAnswer, take the referral target.
                    default:
                        return new Quest(Id, Progress, Goal, GetReward(), type, target);
                }
            }

            private List<RewardItem> GetReward()
            {
                // Reward must be non-null here. Entries whose ToRewardItem is Nothing are filtered
                // out, so a reward list of crown, gem and ticket yields two items.
                return Reward.Select(rewardResponse => rewardResponse.ToRewardItem())
                    .Where(maybeRewardItem => maybeRewardItem.HasValue)
                    .Select(maybeRewardItem => maybeRewardItem.Value)
                    .ToList();
            }

            private string GetParameter(string parameterName)
            {
                return GetParametersMap()[parameterName];
            }

            private Map<string, string> GetParametersMap()
            {
                // A null Parameters dictionary becomes an empty map instead of failing.
                return Parameters.ToMaybe()
                    .Select(Map.ToMap)
                    .OrElse(Map.Empty<string, string>());
            }

            private Category GetCategory()
            {
                // Passes Category.History to ToEnum as its default for the category parameter.
                return GetParameter("category").ToEnum(Category.History);
            }
        }
    }
}
