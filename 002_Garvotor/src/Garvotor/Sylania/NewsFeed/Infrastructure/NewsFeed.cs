/*
 * Source of news items: OnNewsChange signals that content changed, after which the two Current
 * methods return the present items for each content kind.
 */
using System.Collections.Generic;
using Garvotor.Sylania.NewsFeed.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.NewsFeed.Infrastructure
{
    public interface NewsFeed
    {
        IObservable<Unit> OnNewsChange();
        IEnumerable<New> CurrentNews();
        IEnumerable<New> CurrentTriviatopiaEpisodes();
    }
}
