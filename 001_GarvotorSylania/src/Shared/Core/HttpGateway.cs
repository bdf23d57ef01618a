/*
 * Declares the HTTP client used by gateways. Each verb returns a UniRx observable of
 * HTTP.HttpResponse, and Get takes its parameters as pairs of strings. SetReloginService supplies
 * a ReloginService.
 */
using System;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Shared.Core
{
    public interface HttpGateway
    {
        IObservable<HTTP.HttpResponse> Get(string url, params Tuple<string, string>[] parameters);
        IObservable<HTTP.HttpResponse> Post<T>(string url, T request);
        IObservable<HTTP.HttpResponse> Post(string url);
        IObservable<HTTP.HttpResponse> Delete(string url);
        IObservable<HTTP.HttpResponse> Put<T>(string url, T request);

        void SetReloginService(ReloginService reloginService);
    }
}
