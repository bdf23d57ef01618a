/*
 * Forwards a clan update, given as a CreateClanRequest, to the clan service and returns that
 * service's observable unchanged.
 */
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Service;
using UniRx;

namespace Almenix.Core.Actions.Clans
{
    public class UpdateClan
    {
        private readonly ClanService clanService;


        public UpdateClan(ClanService clanService)
        {
            this.clanService = clanService;
        }


        /// <summary>
        /// Virtual, so subclasses can replace the call.
        /// </summary>
        public virtual IObservable<Unit> Execute(CreateClanRequest request)
        {
            return clanService.UpdateClan(request);
        }
    }
}
