/*
 * Routes errors to crash reporting and metrics. Network failures are dropped before any reporting.
 * Captured HTTP errors and other captured exceptions go to both Crashlytics and metrics, with null
 * fields replaced by empty strings. Uncaptured errors arrive only as strings and go to metrics
 * alone.
 */
using System;
using Garvotor.HTTP;
using Fabric.Crashlytics;
using UniRx;

namespace Garvotor.Sylania.Shared.Infrastructure
{
    public class ErrorReporter
    {
        private readonly Metrics metrics;

        public ErrorReporter(Metrics metrics)
        {
            this.metrics = metrics;
        }

        public void ReportCapturedError(Exception error)
        {
            // This check runs first, so a network failure returns here and is not reported
            // anywhere.
            if (error is NetworkError) return;

            if (error is HttpError)
            {
                var httpError = (HttpError) error;
                UnexpectedHttpError(httpError.ResponseCode, httpError.Body, error.Message, error.StackTrace);
            }
            else
            {
                UnexpectedCapturedError(error.Message, error.StackTrace);
            }
        }

        public void ReportUncapturedError(string exceptionMessage, string stackTrace)
        {
            // Uncaptured errors arrive as text, so network failures are recognised by the message
            // prefix rather than by type.
            if (exceptionMessage.StartsWith("NetworkError"))
            {
                return;
            }

            UnexpectedUncapturedError(exceptionMessage, stackTrace);
        }

        public UniRx.IObservable<Unit> ReportTranslationKeyNotFound(string key)
        {
            // Deferred so that the metrics call runs on each subscription rather than when this
            // method is called. Any exception from metrics is swallowed and the observable still
            // emits a single Unit, so a reporting failure never errors the stream.
            return Observable.Defer(() =>
            {
                try
                {
                    metrics.TranslatorKeyNotFound(key);
                    return Observable.ReturnUnit();
                }
                catch (Exception)
                {
                    return Observable.ReturnUnit();
                }
            });
        }
        
        public void AdError(Exception exception)
        {
            // A null message or stack trace is replaced with placeholder text before it reaches
            // metrics.
            var message = exception.Message ?? "empty message";
            var stackTrace = exception.StackTrace ?? "empty stacktrace";
            metrics.AdError(message, stackTrace);
        }

        private void UnexpectedHttpError(long responseCode, string httpBody, string exceptionMessage, string stackTrace)
        {
            httpBody = httpBody ?? string.Empty;
            exceptionMessage = exceptionMessage ?? string.Empty;
            stackTrace = stackTrace ?? string.Empty;
            Crashlytics.RecordCustomException($"Unexpected Http Error. Code {responseCode}, Body: {httpBody}",
                exceptionMessage, stackTrace);
            metrics.HttpError(responseCode, httpBody, exceptionMessage, stackTrace);
        }

        private void UnexpectedCapturedError(string exceptionMessage, string stackTrace)
        {
            exceptionMessage = exceptionMessage ?? string.Empty;
            stackTrace = stackTrace ?? string.Empty;
            Crashlytics.RecordCustomException("Unexpected Action Error", exceptionMessage, stackTrace);
            metrics.UnexpectedError(exceptionMessage, stackTrace);
        }

        private void UnexpectedUncapturedError(string exceptionMessage, string stackTrace)
        {
            exceptionMessage = exceptionMessage ?? string.Empty;
            stackTrace = stackTrace ?? string.Empty;
            // Unlike the captured paths, nothing is sent to Crashlytics here.
            metrics.UnexpectedError(exceptionMessage, stackTrace);
        }
    }
}
