/*
 * Immutable set of the five texts for a rate-app dialog, created only through With. The
 * constructor validates every field. It throws an ArgumentException for the first null or empty
 * one, checked in the order title, message, rateNowLabel, rateLaterLabel, notNowLabel. Every
 * instance that exists therefore holds five non-empty strings.
 */
using System;

namespace Garvotor.AppRater.Configuration
{
    public class AppRaterData
    {
        private readonly string _message;
        private readonly string _notNowLabel;
        private readonly string _rateLaterLabel;
        private readonly string _rateNowLabel;
        private readonly string _title;

        private AppRaterData(string title, string message, string rateNowLabel, string rateLaterLabel,
            string notNowLabel)
        {
            _title = title;
            _message = message;
            _rateNowLabel = rateNowLabel;
            _rateLaterLabel = rateLaterLabel;
            _notNowLabel = notNowLabel;

            // Validation reads the fields, so it must run after they are all assigned.
            AssertValuesAreCorrect();
        }

        public string Title => _title;
        public string Message => _message;
        public string RateNowLabel => _rateNowLabel;
        public string RateLaterLabel => _rateLaterLabel;
        public string NotNowLabel => _notNowLabel;

        /// <summary>
        /// The constructor is private, so this is the only way in, and every result has passed
        /// validation.
        /// </summary>
        public static AppRaterData With(string title, string message, string rateNowLabel, string rateLaterLabel,
            string notNowLabel)
        {
            return new AppRaterData(title, message, rateNowLabel, rateLaterLabel, notNowLabel);
        }

        private void AssertValuesAreCorrect()
        {
            if (string.IsNullOrEmpty(_title))
            {
                ThrowArgumentExceptionOf("title");
            }

            if (string.IsNullOrEmpty(_message))
            {
                ThrowArgumentExceptionOf("message");
            }

            if (string.IsNullOrEmpty(_rateNowLabel))
            {
                ThrowArgumentExceptionOf("rateNowLabel");
            }

            if (string.IsNullOrEmpty(_rateLaterLabel))
            {
                ThrowArgumentExceptionOf("rateLaterLabel");
            }

            if (string.IsNullOrEmpty(_notNowLabel))
            {
                ThrowArgumentExceptionOf("notNowLabel");
            }
        }

        private void ThrowArgumentExceptionOf(string paramName)
        {
            // The parameter name is wrapped in braces, for example "{title} cannot be null or
            // empty.", and also set as the exception's ParamName.
            throw new ArgumentException("{" + paramName + "} cannot be null or empty.", paramName);
        }
    }
}
