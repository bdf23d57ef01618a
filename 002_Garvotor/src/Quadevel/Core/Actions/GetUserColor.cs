using System.Linq;
using Quadevel.Presentation.Chat.Repositories;
using Quadevel.Presentation.Styles;
using UniRx;
using UnityEngine;

namespace Quadevel.Core.Actions
{
    /// <summary>
    /// The colour of a member's name in a group conversation: the palette slot SaveUserColor gave
    /// the member, or the next free one when it has none yet.
    /// </summary>
    public class GetUserColor
    {
        private readonly ColorIndexRepository repository;

        public GetUserColor(ColorIndexRepository repository)
        {
            this.repository = repository;
        }

        public IObservable<Color> Execute(string userId, string conversationId)
        {
            string id = userId + "-" + conversationId + "-Id";
            return ChatStyler.LoadStylesInfo().SelectMany(styles => repository.HasKey(id)
                .SelectMany(known => known
                    ? repository.Get(id)
                    : repository.Increase(conversationId + "-LastIndex")
                        .SelectMany(index => repository.Save(id, index % styles.userNameColors.Count)))
                .Select(index => styles.userNameColors.ElementAt(index % styles.userNameColors.Count)));
        }
    }
}
