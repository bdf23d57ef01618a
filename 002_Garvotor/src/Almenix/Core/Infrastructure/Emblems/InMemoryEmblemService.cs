/*
 * Keeps a fixed list of nine emblems per instance and serves them by id, as a whole observable
 * stream, or as the first entry. A lookup whose id matches nothing falls back to the first emblem.
 */
using System.Collections.Generic;
using System.Linq;
using Almenix.Core.Domain.Clans.Emblems;
using Almenix.Utils;
using static SocialModule.Core.Infraestructure.Utils.StringExtensions;
using Functional.Maybe;
using UniRx;

namespace Almenix.Core.Infrastructure.Emblems
{
    public class InMemoryEmblemService : EmblemService
    {
        private readonly IList<Domain.Clans.Emblem> emblems = CreateDummyEmblems();

        private static IList<Domain.Clans.Emblem> CreateDummyEmblems()
        {
            var list = new List<Domain.Clans.Emblem>();
            for (var index = 0; index <= 8; index++)
            {
                // The index runs from 0 to 8 inclusive. Index 3 yields Id "Emblem3", and its
                // resource id is built from "03" passed through Right(2).
                list.Add(new Domain.Clans.Emblem { Id = $"Emblem{index}", ResourceId = $"Shield{("0" + index).Right(2)}" });
            }
            return list;
        }

        public Domain.Clans.Emblem Find(string id)
        {
            // A null id matches nothing, because string.Equals(null) is false, so it lands on the
            // fallback.
            var emblem = emblems.ToList().FirstMaybe(c => c.Id.Equals(id));
            // First() is evaluated before OrElse runs, even when a match exists. The list is never
            // empty, so that call cannot throw.
            return emblem.OrElse(First());
        }

        public UniRx.IObservable<Domain.Clans.Emblem> GetAll()
        {
            return emblems.ToObservable();
        }

        public Domain.Clans.Emblem First()
        {
            return emblems.First();
        }
    }
}
