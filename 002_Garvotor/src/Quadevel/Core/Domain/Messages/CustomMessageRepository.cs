/*
 * Custom message storage per conversation: put one, read all, or read with a long from argument.
 */
using System.Collections.Generic;
using UniRx;

namespace Quadevel.Core.Domain.Messages
{
    public interface CustomMessageRepository
    {
        IObservable<CustomMessage> Put(CustomMessage customMessages);

        IObservable<List<CustomMessage>> Get(string conversationId);

        IObservable<List<CustomMessage>> Get(string conversationId, long from);
    }
}
