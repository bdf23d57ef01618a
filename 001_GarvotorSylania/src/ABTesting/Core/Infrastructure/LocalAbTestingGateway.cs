using Garvotor.Sylania.ABTesting.Core.Actions.Messages;
using Garvotor.Sylania.ABTesting.Core.Domain;
using Garvotor.Sylania.Shared.Core.Factories;
using UniRx;

namespace Garvotor.Sylania.ABTesting.Core.Infrastructure
{
    /// <summary>
    /// Outside production, with the debug menu's fake tag switched on: the player gets the fake tag
    /// saved there, and it is kept in the player's details as a real one would be.
    /// </summary>
    public class LocalAbTestingGateway : ABTestingGateway
    {
        public IObservable<ABTestingUser> PostulateUser(bool isNewUser)
        {
            return Observable.Defer(() =>
            {
                var tag = InfrastructureFactory.DebugToggles().GetFakeTag();
                InfrastructureFactory.PlayerDetails().SetABTestingTag(tag);
                return Observable.Return(new ABTestingUser(tag, tag.HasValue));
            });
        }

        public IObservable<ABTestingUser> PostulateExistingUser()
        {
            return PostulateUser(false);
        }
    }
}
