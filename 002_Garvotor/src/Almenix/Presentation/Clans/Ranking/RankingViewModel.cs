/*
 * Holds the data behind the ranking lists. RankingViewModel pairs a filter with the item list that
 * the presenter replaces after each load. Filter holds an optional country, which stays null when
 * built without one. RankingItemViewModel is a read-only snapshot of a clan for one row.
 */
using System.Collections.Generic;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Countries;

using Functional.Maybe;

namespace Almenix.Presentation.Clans.Ranking
{
    public class RankingViewModel
    {
        public Filter Filter { get; }
        /// <summary>
        /// The setter lets the presenter replace the whole list once the ranking arrives.
        /// </summary>
        public List<RankingItemViewModel> Items { get; set; }

        public RankingViewModel(Filter filter)
        {
            this.Filter = filter;
            // Starts empty so the view can read a count of zero before any data loads.
            this.Items = new List<RankingItemViewModel>();
        }
    }

    public class Filter {
        public string Country { get; }

        /// <summary>
        /// Leaves Country null, which the presenter passes on to mean no country filter.
        /// </summary>
        public Filter(){
        }

        public Filter(string Country){
            this.Country = Country;
        }
    }

    public class RankingItemViewModel
    {
        public string Id { get; }
        public string Name { get; }
        public string Code { get; }
        public ClanType Type { get; }
        public int MembersAmount { get; }
        public long PrimaryScore { get; }
        public long SecondaryScore { get; }
        public Emblem Emblem { get; }
        public Country Location { get; }
        public bool Highlight { get; }

        /// <summary>
        /// Missing scores become 0; a clan with no primary score shows "0". Highlight is always
        /// false through this constructor.
        /// </summary>
        public RankingItemViewModel(Clan clan)
            : this(
                id: clan.Id,
                name: clan.Name,
                code: clan.Code,
                type: clan.ClanType,
                membersAmount: clan.MembersAmount,
                primaryScore: clan.GetScore().Or(0L).Value,
                secondaryScore: clan.GetSecondaryScore().Or(0L).Value,
                emblem: clan.Emblem,
                location: clan.Location,
                highlight: false
        ) { }

        /// <summary>
        /// Private, so rows can only be built from a Clan through the constructor above.
        /// </summary>
        private RankingItemViewModel (
            string id,
            string name,
            string code,
            ClanType type,
            int membersAmount,
            long primaryScore,
            long secondaryScore,
            Emblem emblem,
            Country location,
            bool highlight)
        {
            Id = id;
            Name = name;
            Code = code;
            Type = type;
            MembersAmount = membersAmount;
            PrimaryScore = primaryScore;
            SecondaryScore = secondaryScore;
            Emblem = emblem;
            Location = location;
            Highlight = highlight;
        }
    }
}
