using Garvotor.Sylania.ABTesting.Core.Actions.Messages;
using UniRx;

namespace Garvotor.Sylania.ABTesting.Core.Domain
{
    /// <summary>
    /// Asks the server which A/B test campaign and segment the player belongs to.
    /// </summary>
    public interface ABTestingGateway
    {
        IObservable<ABTestingUser> PostulateUser(bool isNewUser);

        IObservable<ABTestingUser> PostulateExistingUser();
    }
}
