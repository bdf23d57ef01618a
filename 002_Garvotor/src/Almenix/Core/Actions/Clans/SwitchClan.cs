/*
 * Moves the current user from the clan held in the user clan repository to a given clan, as one
 * observable chain that leaves the old clan before it joins the new one.
 */
using Almenix.Core.Domain.Clans;
using UniRx;

namespace Almenix.Core.Actions.Clans
{
    public class SwitchClan
    {
        private readonly LeaveClan leaveClan;

        private readonly AddClanUser addClanUser;

        private readonly UserClanRepository userClanRepository;

        public SwitchClan(LeaveClan leaveClan,
                          AddClanUser addClanUser,
                          UserClanRepository userClanRepository)
        {
            this.leaveClan = leaveClan;
            this.addClanUser = addClanUser;
            this.userClanRepository = userClanRepository;
        }

        /// <summary>
        /// The join hangs off the leave's result. If the repository emits no clan, neither the
        /// leave nor the join is called.
        /// </summary>
        public IObservable<Unit> Execute(Clan newClan)
        {
            return userClanRepository.Get()
                .Select(clan => clan.Id)
                .SelectMany(clanId => leaveClan.Execute(clanId))
                .SelectMany(_ => addClanUser.Execute(newClan));
        }
    }
}
