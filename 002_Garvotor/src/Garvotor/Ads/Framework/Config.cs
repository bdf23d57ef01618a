/*
 * Parsed ads configuration: the placements AdsService looks up by id, and the mediators whose ids
 * and app ids decide which providers are initialized.
 */
using System.Collections.Generic;

namespace Garvotor.Ads.Framework
{
    public class Config
    {
        public Config(
            IEnumerable<Placement> placements,
            IEnumerable<Mediator> mediators
        )
        {
            Placements = placements;
            Mediators = mediators;
        }

        public IEnumerable<Mediator> Mediators
        {
            get;
            private set;
        }

        public IEnumerable<Placement> Placements
        {
            get;
            private set;
        }
    }
}
