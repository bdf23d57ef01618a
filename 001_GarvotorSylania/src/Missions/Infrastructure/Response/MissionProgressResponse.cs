/*
 * Maps the JSON mission payload onto domain mission progress. Deserialization fills plain field
 * classes, and then ToMissionsProgress converts the mission status. Each task converts itself
 * using the mission's status string, and the results are combined. An unknown task type makes the
 * whole result Nothing. Unknown mission statuses, task statuses and opponent filters throw.
 */
using Garvotor.Collections;
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Utils;
using Functional.Maybe;
using Newtonsoft.Json;
using System.Linq;

namespace Garvotor.Sylania.Missions.Infrastructure.Response
{
    public class MissionProgressResponse
    {
        [JsonProperty("mission")]
        public MissionResponse mission;

        public static MissionProgressResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<MissionProgressResponse>(json);
        }

        public Maybe<MissionProgress> ToMissionsProgress()
        {
            // The Maybe query yields Nothing when MissionTasks does. GetStatus is only evaluated
            // when tasks exist, so an unknown mission status throws only in that case.
            return from tasks in mission.MissionTasks()
                select new MissionProgress(mission.Id, GetStatus(), mission.SecondsRemainingToFinish, tasks.ToList());
        }

        private MissionStatus GetStatus()
        {
            switch (mission.Status)
            {
                case "NEW":
                    return MissionStatus.AvailableToStart;
                case "IN_PROGRESS":
                    return MissionStatus.InProgress;
                case "PENDING_COLLECT":
                    return MissionStatus.TaskCompleted;
                case "PENDING_DISMISS":
                    return MissionStatus.TimedUp;
                default:
                    throw new System.IndexOutOfRangeException("Invalid mission status");
            }
        }
    }

    public class MissionResponse
    {
        [JsonProperty("id")]
        public long Id;

        [JsonProperty("status")]
        public string Status;

        [JsonProperty("seconds_remaining_to_finish")]
        public long SecondsRemainingToFinish;

        [JsonProperty("tasks")]
        public System.Collections.Generic.List<MissionTaskResponse> Tasks;

        public Maybe<System.Collections.Generic.IEnumerable<MissionTask>> MissionTasks()
        {
            // Each task conversion returns a Maybe, and Sequence joins them. A single unrecognised
            // type, such as one unknown string among three tasks, turns the whole list into
            // Nothing. Each task receives the mission status because its own status depends on it.
            return from missionTasks in Tasks.Select(task => task.ToMissionTask(Status)).Sequence()
                select missionTasks;
        }
    }


    public class MissionTaskResponse
    {
        [JsonProperty("status")]
        public string Status;

        [JsonProperty("type")]
        public string Type;

        [JsonProperty("current_progress")]
        public int Progress;

        [JsonProperty("total_progress")]
        public int Goal;

        /// <summary>
        /// Every task kind reads Reward.Quantity, so each task's JSON needs a reward object.
        /// </summary>
        [JsonProperty("reward")]
        public RewardResponse Reward;

        [JsonProperty("parameters")]
        public System.Collections.Generic.Dictionary<string, string> Parameters;

        public Maybe<MissionTask> ToMissionTask(string missionStatus)
        {
            var maybeTaskType = TaskType(Type);
            return maybeTaskType.Select(taskType => MissionTask(missionStatus, taskType));
        }

        private MissionTask MissionTask(string missionStatus, Core.TaskType taskType)
        {
            var status = TaskStatus(missionStatus);
            // A missing "parameters" object becomes an empty map, so lookups through Get give
            // Nothing. The keys read with the indexer below are expected to be present.
            var parameters = Parameters.ToMaybe().Select(Map.ToMap<string, string>).OrElse(Map.Empty<string, string>());
            switch (taskType)
            {
                case Core.TaskType.StreakSingleMode:
                    // Streak tasks must carry "questions_quantity" as an integer string, because
                    // int.Parse throws on anything else. These tasks always get no opponent
                    // filter.
                    var questionsQuantity = int.Parse(parameters["questions_quantity"]);
                    return new StreakTask(status, Progress, Goal, Reward.Quantity, taskType, questionsQuantity, Maybe<OpponentTypeFilter>.Nothing);
                case Core.TaskType.CategoryCorrectAnswer:
                case Core.TaskType.WinCategoryCharacter:
                    // Both category task types read "category" through ToEnum, with History passed
                    // as the fallback value. "opponent_type" is optional and becomes Nothing when
                    // absent.
                    var category = parameters["category"].ToEnum(Shared.Core.Domain.Category.History);
                    var opponentFilter = from filter in parameters.Get("opponent_type") select ToOpponentTypeFilter(filter);
                    return new CategoryTask(status, Progress, Goal, Reward.Quantity, taskType, category,
                        opponentFilter);
                // The remaining types that TaskType produces are ShiftTurn, Answer, CorrectAnswer
                // and WinCharacter. Each of them builds a plain MissionTask with an optional
                // opponent filter.
                default: {
                    var typeFilter = from filter in parameters.Get("opponent_type") select ToOpponentTypeFilter(filter);
                    return new Core.MissionTask(status, Progress, Goal, Reward.Quantity, taskType, typeFilter);
                }
            }
        }

        /// <summary>
        /// Only an IN_PROGRESS task depends on the mission: in a PENDING_COLLECT mission it becomes
        /// Collectable, and otherwise it stays InProgress. BLOCKED and FINISHED map directly, and
        /// any other value throws. For example, task "IN_PROGRESS" in mission "IN_PROGRESS" gives
        /// InProgress.
        /// </summary>
        private TaskStatus TaskStatus(string missionStatus)
        {
            if (Status == "IN_PROGRESS" && missionStatus != "PENDING_COLLECT")
            {
                return Core.TaskStatus.InProgress;
            }

            if (Status == "IN_PROGRESS" && missionStatus == "PENDING_COLLECT")
            {
                return Core.TaskStatus.Collectable;
            }

            if (Status == "BLOCKED")
            {
                return Core.TaskStatus.Blocked;
            }

            if (Status == "FINISHED")
            {
                return Core.TaskStatus.Finished;
            }

            throw new System.IndexOutOfRangeException("Invalid task status");
        }

        /// <summary>
        /// Accepts only "RANDOM" and "FRIENDS", compared case-sensitively. Any other name throws an
        /// ArgumentException that includes the value.
        /// </summary>
        private static OpponentTypeFilter ToOpponentTypeFilter(string name)
        {
            if (name == "RANDOM")
            {
                return OpponentTypeFilter.Random;
            }

            if (name == "FRIENDS")
            {
                return OpponentTypeFilter.Friends;
            }

            throw new System.ArgumentException("Invalid opponent type filter: " + name);
        }

        /// <summary>
        /// Returns Nothing instead of throwing for an unknown type string, and MissionTasks then
        /// turns the whole mission into Nothing.
        /// </summary>
        private static Maybe<Core.TaskType> TaskType(string taskType)
        {
            switch (taskType)
            {
                case "TURN_SHIFT":
                    return Core.TaskType.ShiftTurn.ToMaybe();
                case "ANSWER_QUESTION":
                    return Core.TaskType.Answer.ToMaybe();
                case "CORRECT_ANSWER":
                    return Core.TaskType.CorrectAnswer.ToMaybe();
                case "CATEGORY_CORRECT_ANSWER":
                    return Core.TaskType.CategoryCorrectAnswer.ToMaybe();
                case "WIN_CHARACTER":
                    return Core.TaskType.WinCharacter.ToMaybe();
                case "WIN_CATEGORY_CHARACTER":
                    return Core.TaskType.WinCategoryCharacter.ToMaybe();
                case "STREAK_SINGLE_MODE":
                    return Core.TaskType.StreakSingleMode.ToMaybe();
                default:
                    return Maybe<Core.TaskType>.Nothing;

            }
        }

        public class RewardResponse
        {
            [JsonProperty("quantity")]
            public int Quantity;
        }
    }
}
