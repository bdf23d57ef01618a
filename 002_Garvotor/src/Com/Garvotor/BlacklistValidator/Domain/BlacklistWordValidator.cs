/*
 * Validate takes a locale id and a ValidationRequest and emits a ValidationResult through an
 * observable.
 */
using UniRx;

namespace Com.Garvotor.BlacklistValidator.Domain
{
    public interface BlacklistWordValidator
    {
        IObservable<ValidationResult> Validate(string localeId, ValidationRequest request);
    }
}
