/*
 * Gives each user a stable name color per conversation, storing a color index in a repository and
 * cycling through the configured colors.
 */
using System.Linq;
using Recyclers.Configurations;
using Recyclers.Domain.Repositories;
using UniRx;
using UnityEngine;

namespace Recyclers.Actions
{
    public class GetUserColor
    {
        private readonly ColorIndexRepository repository;
        private readonly RecyclerChatConfiguration configuration;

        public GetUserColor(ColorIndexRepository repository, RecyclerChatConfiguration configuration)
        {
            this.repository = repository;
            this.configuration = configuration;
        }

        public IObservable<Color> Execute(string userId, string conversationId)
        {
            var id = $"{userId}-{conversationId}-Id";
            
            // The first branch emits only when the key is missing: it increments the conversation
            // counter, takes it modulo the color count and saves the result. For example, counter
            // 4 with 3 colors gives index 1. The second branch emits only when the key exists, and
            // reuses the stored index.
            return repository.HasKey(id)
                .Where(value => !value)
                .SelectMany(_ => repository.Increase($"{conversationId}-LastIndex"))
                .Select(index => index % configuration.UserNameColors.Count)
                .SelectMany(index => repository.Save(id, index))
                .Select(index => configuration.UserNameColors.ElementAt(index))
                .Merge(repository.HasKey(id)
                    .Where(value => value)
                    .SelectMany(_ => repository.Get(id).Select(index => configuration.UserNameColors.ElementAt(index))));
        }
    }
}
