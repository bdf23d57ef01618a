/*
 * Takes a CreateClanRequest and answers with an IObservable of Unit, which carries completion or
 * error rather than a value.
 */
using UniRx;
using Almenix.Core.Domain.Clans;

namespace Almenix.Core.Domain
{
    public interface ValidateInapropiateLanguage
    {
        IObservable<Unit> Execute(CreateClanRequest request);
    }
}
