// Stands in for UniRx's AsAsyncOperationObservable, EveryApplicationPause and ObservableWWW (requests made with the
// engine stand-in's UnityWebRequest, waited for on its frames).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace UniRx
{
    public static partial class Observable
    {
        /// <summary>Sends the operation and completes once it is done, checked once a frame.</summary>
        public static IObservable<T> AsAsyncOperationObservable<T>(this T asyncOperation) where T : AsyncOperation
        {
            // Unlike UniRx's AsAsyncOperationObservable, which also takes an optional
            // IProgress<float> and reports the operation's progress, this stub has no progress
            // argument.
            return FromCoroutine<T>((observer, token) => WaitOperation(asyncOperation, observer, token));
        }

        private static IEnumerator WaitOperation<T>(T asyncOperation, IObserver<T> observer, CancellationToken token)
            where T : AsyncOperation
        {
            while (!asyncOperation.isDone)
            {
                yield return null;
                if (token.IsCancellationRequested)
                {
                    yield break;
                }
            }
            observer.OnNext(asyncOperation);
            observer.OnCompleted();
        }

        /// <summary>Sends true when the application is paused and false when it resumes.</summary>
        public static IObservable<bool> EveryApplicationPause()
        {
            return MainThreadDispatcher.OnApplicationPauseAsObservable();
        }
    }

    public static class ObservableWWW
    {

        /// <summary>
        /// UniRx's ObservableWWW.Post sends through WWW and takes an optional
        /// IProgress&lt;float&gt;. This stub has no progress argument and sends the request with
        /// UnityWebRequest.
        /// </summary>
        public static IObservable<string> Post(string url, byte[] postData, Dictionary<string, string> headers = null)
        {
            return Send(() => new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(),
                new UploadHandlerRaw(postData)), headers);
        }

        /// <summary>Sends a request per subscription; the response text, or a WWWErrorException.</summary>
        private static IObservable<string> Send(Func<UnityWebRequest> createRequest,
            Dictionary<string, string> headers)
        {
            return Observable.FromCoroutine<string>((observer, token) =>
                SendCore(createRequest(), headers, observer, token));
        }

        private static IEnumerator SendCore(UnityWebRequest request, Dictionary<string, string> headers,
            IObserver<string> observer, CancellationToken token)
        {
            using (request)
            {
                if (headers != null)
                {
                    foreach (var header in headers)
                    {
                        request.SetRequestHeader(header.Key, header.Value);
                    }
                }
                var operation = request.SendWebRequest();
                while (!operation.isDone)
                {
                    yield return null;
                    if (token.IsCancellationRequested)
                    {
                        request.Abort();
                        yield break;
                    }
                }
                var text = request.downloadHandler == null ? null : request.downloadHandler.text;
                if (request.isNetworkError || request.isHttpError)
                {
                    observer.OnError(new WWWErrorException(request.error, request.responseCode, text));
                    yield break;
                }
                observer.OnNext(text);
                observer.OnCompleted();
            }
        }
    }

    public class WWWErrorException : Exception
    {
        public WWWErrorException(string rawErrorMessage, long statusCode, string text)
            : base(rawErrorMessage)
        {
            RawErrorMessage = rawErrorMessage;
            StatusCode = statusCode;
            Text = text;
        }

        public string RawErrorMessage { get; private set; }

        public long StatusCode { get; private set; }

        public string Text { get; private set; }

        public override string ToString()
        {
            return RawErrorMessage + (string.IsNullOrEmpty(Text) ? string.Empty : " " + Text);
        }
    }
}
