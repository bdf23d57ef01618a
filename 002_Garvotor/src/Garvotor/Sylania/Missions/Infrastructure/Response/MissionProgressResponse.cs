/*
 * Turns the missions server's JSON into domain objects. Deserialize fills the response classes
 * with Newtonsoft.Json, then ToMissionsProgress converts the mission and its tasks into a
 * MissionProgress. Each MissionTaskResponse converts itself and receives the mission's raw status,
 * because a task's status depends on both. The per-task Maybe results are combined with Sequence
 * into one Maybe. A task type outside the known list yields Nothing, while an unknown mission or
 * task status throws IndexOutOfRangeException.
 */
using Functional.Maybe;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System;
using Garvotor.Collections;
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.Missions.Infrastructure.Response
{
    using static Garvotor.Sylania.Utils.MaybeExtensions;

    public class MissionProgressResponse
    {
        [JsonProperty("mission")]
        public MissionResponse mission;

        public static MissionProgressResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<MissionProgressResponse>(json);
        }

        /// <summary>
        /// The select clause runs only when MissionTasks has a value, so GetStatus and its
        /// exception for an unknown status are reached only then; otherwise the result is Nothing.
        /// </summary>
        public Maybe<MissionProgress> ToMissionsProgress()
        {
           return from tasks in mission.MissionTasks()
               select new MissionProgress(mission.Id, GetStatus(), mission.SecondsRemainingToFinish, tasks.ToList());
        }

        /// <summary>
        /// Maps the server's mission status strings to MissionStatus; any other value, null
        /// included, throws.
        /// </summary>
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
                    throw new IndexOutOfRangeException("Invalid mission status");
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
        public List<MissionTaskResponse> Tasks;

        public Maybe<IEnumerable<MissionTask>> MissionTasks()
        {
            // Each task gets the mission's Status string so it can tell whether an in-progress
            // task is ready to collect, and Sequence folds the resulting Maybe values into a
            // single Maybe of the task list.
            return Tasks.Select(task => task.ToMissionTask(Status)).Sequence();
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

        [JsonProperty("reward")]
        public RewardResponse Reward;

        [JsonProperty("parameters")]
        public Dictionary<string, string> Parameters;

        [JsonProperty("sources")]
        public List<string> sources;

        public class RewardResponse
        {
            [JsonProperty("quantity")]
            public int Quantity;
        }

        public Maybe<MissionTask> ToMissionTask(string missionStatus)
        {
            // A Type that the TaskType switch does not know gives Nothing, and MissionTask is then
            // not called.
            Maybe<TaskType> value = TaskType(Type);
            return value.Select(taskType => MissionTask(missionStatus, taskType));
        }

        private MissionTask MissionTask(string missionStatus, TaskType taskType)
        {
            TaskStatus status = TaskStatus(missionStatus);
            List<TaskTarget> taskTargets = TaskTargets();
            
                // A missing parameters object becomes an empty Map, so the switch below always has
                // a map to index.
                Map<string, string> parameters = Parameters.ToMaybe().Select(Map.ToMap).OrElse(Map.Empty<string, string>());
            switch (taskType)
            {   
                    case Core.TaskType.StreakSingleMode:
                        // int.Parse throws FormatException when questions_quantity is not a whole
                        // number.
                        int questions_quantity = int.Parse(parameters["questions_quantity"]);
                        return new StreakTask(status, Progress, Goal, Reward.Quantity, taskType, questions_quantity, taskTargets);

                    case Core.TaskType.CategoryCorrectAnswer:
                    case Core.TaskType.WinCategoryCharacter:
                        // History is passed to EnumEx.ToEnum as the default category value.
                        Garvotor.Sylania.Shared.Core.Domain.Category category = EnumEx.ToEnum(parameters["category"], Garvotor.Sylania.Shared.Core.Domain.Category.History);
                        return new CategoryTask(status, Progress, Goal, Reward.Quantity, taskType, category, taskTargets);
                    default:
                        return new MissionTask(status, Progress, Goal, Reward.Quantity, taskType, taskTargets);
            }
        }

        private List<TaskTarget> TaskTargets()
        {
            // A null sources list gives an empty target list, and each source string is converted
            // with NO_TARGET as the default value.
            return sources == null ? new List<TaskTarget>() : sources.Select(source => EnumEx.ToEnum(source, TaskTarget.NO_TARGET)).ToList();
        }

        /// <summary>
        /// The order of checks matters for IN_PROGRESS. A task that is IN_PROGRESS inside a
        /// PENDING_COLLECT mission becomes Collectable, and inside an IN_PROGRESS mission it stays
        /// InProgress. BLOCKED and FINISHED ignore the mission status, and any other task status
        /// throws.
        /// </summary>
        private TaskStatus TaskStatus(string missionStatus)
        {
            if (Status == "IN_PROGRESS" && missionStatus != "PENDING_COLLECT")
            {
                return Core.TaskStatus.InProgress;
            }else if(Status == "IN_PROGRESS" && missionStatus == "PENDING_COLLECT")
            {
                return Core.TaskStatus.Collectable;
            }else if (Status == "BLOCKED")
            {
                return Core.TaskStatus.Blocked;
            }else if (Status == "FINISHED")
            {
                return Core.TaskStatus.Finished;   
            }
            throw new IndexOutOfRangeException("Invalid task status");
        }

        private static Maybe<TaskType> TaskType(string taskType)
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

    }
}
