/*
 * Collects a method, URL, optional body and headers, and Send turns them into a cold observable.
 * Each subscription builds and sends a fresh UnityWebRequest, and its completion is mapped either
 * to an HttpResponse or to an error the observable fails with. Because HeadersParams is read when
 * each request is built, headers added after Send still apply to later subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UniRx;
using UnityEngine.Networking;

namespace Garvotor.HTTP
{
    /// <summary>
    /// Builds one HTTP request and sends it through UnityWebRequest. Send emits one HttpResponse for
    /// a 2xx answer, an HttpError for any other status and a NetworkError when no answer came.
    /// </summary>
    public class HttpBuilder
    {
        private readonly HttpMethod method;
        private readonly string url;
        /// <summary>
        /// Null for Get and Delete; a null body means no upload handler is attached.
        /// </summary>
        private readonly string body;

        private HttpBuilder(HttpMethod method, string url, string body)
        {
            this.method = method;
            this.url = url;
            this.body = body;
            HeadersParams = new Dictionary<string, string>();
        }

        public Dictionary<string, string> HeadersParams { get; private set; }

        public static HttpBuilder Get(string url)
        {
            return new HttpBuilder(HttpMethod.Get, url, null);
        }

        public static HttpBuilder Delete(string url)
        {
            return new HttpBuilder(HttpMethod.Delete, url, null);
        }

        public static HttpBuilder Post(string url, string body)
        {
            return new HttpBuilder(HttpMethod.Post, url, body);
        }

        public static HttpBuilder Put(string url, string body)
        {
            return new HttpBuilder(HttpMethod.Put, url, body);
        }

        public HttpBuilder AddHeader(string name, string value)
        {
            // A name added twice keeps its last value; the builder is returned for chaining.
            HeadersParams[name] = value;
            return this;
        }

        public IObservable<HttpResponse> Send(int timeoutSeconds)
        {
            // Defer builds the request only on subscription, so each subscriber or retry sends its
            // own request instead of sharing one that was already sent.
            return Observable.Defer(() =>
            {
                var request = CreateRequest();
                // In seconds; UnityWebRequest treats 0 as no timeout.
                request.timeout = timeoutSeconds;
                foreach (var header in HeadersParams)
                {
                    request.SetRequestHeader(header.Key, header.Value);
                }
                return request.SendWebRequest().AsAsyncOperationObservable()
                    .Select(operation => ToResponse(operation.webRequest));
            });
        }

        private UnityWebRequest CreateRequest()
        {
            // The body is sent as its UTF-8 bytes.
            var upload = body == null ? null : new UploadHandlerRaw(Encoding.UTF8.GetBytes(body));
            return new UnityWebRequest(url, MethodName(), new DownloadHandlerBuffer(), upload);
        }

        private string MethodName()
        {
            switch (method)
            {
                case HttpMethod.Post:
                    return UnityWebRequest.kHttpVerbPOST;
                case HttpMethod.Put:
                    return UnityWebRequest.kHttpVerbPUT;
                case HttpMethod.Delete:
                    return UnityWebRequest.kHttpVerbDELETE;
                // Any method other than Post, Put or Delete, which here can only be Get, becomes
                // GET.
                default:
                    return UnityWebRequest.kHttpVerbGET;
            }
        }

        private static HttpResponse ToResponse(UnityWebRequest request)
        {
            // A transport failure is thrown as NetworkError before any status is read; throwing
            // inside Select makes the observable fail with it.
            if (request.isNetworkError)
            {
                throw new NetworkError(request.error);
            }
            var response = new HttpResponse(request.responseCode, request.downloadHandler.data,
                request.GetResponseHeaders());
            // For example, 204 passes, while 199, 301 or 404 become an HttpError carrying the code
            // and the decoded body.
            if (request.responseCode < 200 || request.responseCode >= 300)
            {
                throw new HttpError(response.ResponseCode, response.Body);
            }
            return response;
        }
    }
}
