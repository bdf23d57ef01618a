/*
 * Checks match request type and id strings and splits a combined identifier of the form type_id.
 * The Validate overloads wrap the checks in Observable.Defer, so nothing runs until subscription.
 * UniRx then passes a thrown ArgumentException to OnError rather than raising it at the call site.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UniRx;

namespace Almenix.Core.Actions.MatchRequests
{
    public class MatchRequestIdentifierUtils
    {
        /// <summary>
        /// The pattern matches any character followed by an underscore. "a_b" is rejected, but a
        /// type whose only underscore is its first character does not match.
        /// </summary>
        private static readonly Regex invalidCharactersMatchRequestRegex = new Regex("._");

        public static IObservable<Unit> Validate(string type)
        {
            return Observable.Defer(() =>
            {
                ValidateType(type);

                return Observable.ReturnUnit();
            });
        }

        public static IObservable<Unit> Validate(string type, string id)
        {
            return Observable.Defer(() =>
            {
                ValidateType(type);
                ValidateId(id);

                return Observable.ReturnUnit();
            });
        }

        /// <summary>
        /// Takes the text before the first underscore: "duel_42" gives "duel", and a string with no
        /// underscore is returned whole.
        /// </summary>
        public static string ExtractTypeFrom(string unparsedMatchRequestIdentifier)
        {
            return unparsedMatchRequestIdentifier.Split(new[] {"_"}, StringSplitOptions.None).ElementAt(0);
        }

        /// <summary>
        /// Takes the text between the first and second underscore: "duel_42" gives "42" and
        /// "duel_42_x" also gives "42". Without an underscore, ElementAt(1) throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static string ExtractIdFrom(string unparsedMatchRequestIdentifier)
        {
            return unparsedMatchRequestIdentifier.Split(new[] {"_"}, StringSplitOptions.None).ElementAt(1);
        }

        static void ValidateId(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentException("Provided match request id is mandatory");
            }
        }

        /// <summary>
        /// Emptiness is checked before the pattern, so a null type fails with the mandatory message
        /// rather than reaching the regex.
        /// </summary>
        static void ValidateType(string type)
        {
            if (string.IsNullOrEmpty(type))
            {
                throw new ArgumentException("Match request type is mandatory");
            }

            if (invalidCharactersMatchRequestRegex.IsMatch(type))
            {
                throw new ArgumentException($"Match request type {type} contains invalid characters");
            }
        }
    }
}
