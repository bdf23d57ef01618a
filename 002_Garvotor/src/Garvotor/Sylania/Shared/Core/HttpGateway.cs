/*
 * HTTP client contract returning each response as an observable: GET with name-value parameter
 * tuples, POST with or without a typed body, DELETE, and PUT with a typed body.
 */
using System;
using Garvotor.HTTP;
using UniRx;

namespace Garvotor.Sylania.Shared.Core
{
    public interface HttpGateway
    {

        IObservable<HttpResponse> Get(string url, params Tuple<string, string>[] parameters);

        IObservable<HttpResponse> Post<T>(string url, T request);

        IObservable<HttpResponse> Post(string url);

        IObservable<HttpResponse> Delete(string url);

        IObservable<HttpResponse> Put<T>(string url, T request);
    }
}
