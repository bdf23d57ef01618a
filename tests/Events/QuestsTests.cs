/*
 * Retrieves quests through the HTTP gateway into InMemoryQuestsRepository, then collects quest 12
 * and checks the metric CollectQuest logs. QuestsService keeps quest positions and new-quest state
 * in MemoryStorage.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Analytics.Data;
using Garvotor.Sylania.Quests.Core;
using Garvotor.Sylania.Quests.Core.Actions;
using Garvotor.Sylania.Quests.Core.Domain;
using Garvotor.Sylania.Quests.Core.Domain.Service;
using Garvotor.Sylania.Quests.Infrastructure;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Functional.Maybe;
using UniRx;
using Xunit;

namespace Tests.Events
{
    public class QuestsTests
    {
        /// <summary>
        /// Quest 12 is a LUCKY_SPIN whose progress 9 passes its goal of 1. Its rewards are crown 1,
        /// ticket 4 and hat 1.
        /// </summary>
        private const string Quests = @"{""quests"":[
            {""id"":11,""type"":""ANSWER_QUESTIONS"",""progress"":3,""goal"":5,""reward"":[{""type"":""crown"",""quantity"":2}]},
            {""id"":12,""type"":""LUCKY_SPIN"",""progress"":9,""goal"":1,""reward"":[{""type"":""crown"",""quantity"":1},{""type"":""ticket"",""quantity"":4},{""type"":""hat"",""quantity"":1}]}],
            ""remaining_seconds"":600,""is_new"":true}";

        [Fact]
        public void CollectingARetrievedQuestReportsItsPositionAndReward()
        {
            // The collect answer is the same quest list.
            var server = new ServerStub().Answer("/quests", Quests).Answer("/quests/12/collect", Quests);
            var gateway = new HttpQuestsGateway(new LocalUrls(), server);
            var storage = new MemoryStorage();
            var service = new QuestsService(new PersistentQuestsPositionsRepository(storage), new NewQuestsRepository(storage));
            var repository = new InMemoryQuestsRepository();
            var logger = new Logger();

            // The empty Subscribe is what runs the retrieval; the repository is read right after
            // it.
            new RetrieveQuests(gateway, repository, service).Execute().Subscribe();
            var quest = repository.Get().Value.quests.Single(it => it.Id == 12);
            new CollectQuest(gateway, service, new QuestsMetricsLogger(logger)).Execute(quest).Subscribe();

            Assert.True(quest.IsCompleted());
            Assert.Equal("gpy_quest_collect", logger.Key);
            // Quest 12 is second in the list, and its reported position is 1.
            Assert.Equal(1, logger.Properties["quest_position"]);
            Assert.Equal(1, logger.Properties["crowns"]);
            Assert.Equal(4, logger.Properties["tickets"]);
            // The quest type is reported in lower case, and the hat reward has no asserted
            // property.
            Assert.Equal("lucky_spin", logger.Properties["quest_target"]);
        }

        /// <summary>
        /// Keeps only the last logged key and properties.
        /// </summary>
        private class Logger : EventLogger
        {
            public string Key;
            public Properties Properties;

            public void LogEvent(string key, Properties properties = null)
            {
                Key = key;
                Properties = properties;
            }
        }
    }
}
