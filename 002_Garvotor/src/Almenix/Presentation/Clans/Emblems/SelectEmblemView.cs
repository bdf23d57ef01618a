/*
 * Receives the list of emblems to offer for selection.
 */
using System.Collections.Generic;
using Almenix.Core.Domain.Clans;

namespace Almenix.Presentation.Clans.Emblems
{
    public interface SelectEmblemView
    {
        void AddEmblems(IList<Emblem> emblem);
    }
}
