/*
 * Tracks whether the device can reach the network and publishes changes as a stream of booleans.
 * Three seconds after Awake, one check reads Unity's reachability. If that check marks the
 * connection lost and no probe is running, it starts a background TCP connect to a fixed endpoint,
 * repeated every RetryDelay until one succeeds. hasInternet, connectionDisposable and
 * lastNotifiedValue are shared by these steps, and both places that set hasInternet go through
 * NotifyConnectionChange, which emits only on a real change.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Social.UnityDelivery
{
    public class InternetChecker : MonoBehaviour
    {
        private const string GoogleDnsAddress = "8.8.8.8";
        private const int GoogleDnsPort = 53;
        private const int ConnectionTimeout = 1000;
        private const int RetryDelay = 2000;
        /// <summary>
        /// Keeps the latest value, so a listener that subscribes after a change still receives the
        /// current state.
        /// </summary>
        private readonly ISubject<bool> ConnectionStatePublishSubject = new ReplaySubject<bool>(1);
        private IDisposable connectionDisposable;
        /// <summary>
        /// Starts as true, so HasInternet reports a connection and PerformCheck starts no probe
        /// until a check sets it to false.
        /// </summary>
        private bool hasInternet = true;
        private IPEndPoint remoteEP;
        /// <summary>
        /// Null until the first notification, so the first change is always published.
        /// </summary>
        private bool? lastNotifiedValue;
        /// <summary>
        /// Nothing before the first check, so the first reading can never count as a
        /// connection-type change.
        /// </summary>
        private Maybe<NetworkReachability> lastInternet;

        public void Awake()
        {
            // Keeps this checker and its stream alive across scene loads.
            DontDestroyOnLoad(this);
            ConfigureRemoteEndpoint();
            Observable.Timer(TimeSpan.FromSeconds(3)).Subscribe(_ =>
            {
                PerformCheck();
            });
        }

        private void ConfigureRemoteEndpoint()
        {
            var hostEntry = Dns.GetHostEntry(GoogleDnsAddress);
            // Takes the first IPv4 address because the probe socket is created for InterNetwork.
            var ipAddress = Array.Find(hostEntry.AddressList, address => address.AddressFamily == AddressFamily.InterNetwork);
            remoteEP = new IPEndPoint(ipAddress, GoogleDnsPort);
        }

        public bool HasInternet()
        {
            return hasInternet;
        }

        private void PerformCheck()
        {
            VerifyInternetReachability(Application.internetReachability);
            
            // A probe starts only when the reachability check has already set hasInternet to
            // false, and not while another probe is still held in connectionDisposable.
            if (HasInternet() || AlreadyCheckingInternetConnection())
            {
                return;
            }
                
            ScheduleInternetCheck();
        }

        private void VerifyInternetReachability(NetworkReachability internetReachability)
        {
            if (IsNotAvailable(internetReachability))
            {
                InternetUnavailable();
            }
            else
            {
                // A reachable reading of a different type than the last one, such as a move from
                // one network type to another, is also treated as a loss of connection.
                this.lastInternet.Where(lastInternet => HasConnectionTypeChanged(lastInternet, internetReachability))
                            .Do(current => InternetUnavailable());
            }

            // Stored after the comparison, so the next call compares against this reading.
            this.lastInternet = internetReachability.ToMaybe();
        }

        private static bool HasConnectionTypeChanged(NetworkReachability lastInternet, NetworkReachability newReachability)
        {
            return !IsNotAvailable(newReachability) && lastInternet != newReachability;
        }

        private static bool IsNotAvailable(NetworkReachability internetReachability)
        {
            return internetReachability == NetworkReachability.NotReachable;
        }

        private void ScheduleInternetCheck()
        {
            // Each error, whether a failed connect or a timeout, marks the connection lost and
            // resubscribes after RetryDelay, which runs the connect again. The first success marks
            // it available.
            connectionDisposable = ObserveInternetConnection()
                .ObserveOnMainThread()
                .OnErrorRetry<Unit, Exception>(_ => InternetUnavailable(), TimeSpan.FromMilliseconds(RetryDelay))
                .Subscribe(_ =>
                {
                    InternetAvailable();
                }); 
        }

        private bool AlreadyCheckingInternetConnection()
        {
            return connectionDisposable != null;
        }

        private static void Debug(string testping)
        {
            Console.WriteLine(testping);
        }

        private IObservable<Unit> ObserveInternetConnection()
        {
            // Observable.Start runs the blocking connect off the main thread, which is why
            // ScheduleInternetCheck moves results back with ObserveOnMainThread. A connect that
            // takes longer than ConnectionTimeout ms fails with a timeout error.
            return Observable.Start(ConnectToGoogleDnsPort).Timeout(TimeSpan.FromMilliseconds(ConnectionTimeout));
        }

        private void ConnectToGoogleDnsPort()
        {
            Socket socket = null;

            try
            {
                // A zero linger timeout makes Close drop the connection at once instead of waiting
                // for unsent data.
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
                {
                    LingerState = new LingerOption(true, 0)
                };

                // A failed Connect throws, and the exception becomes the sequence's error. The
                // finally block still closes the socket.
                socket.Connect(remoteEP);
                socket.Shutdown(SocketShutdown.Both);
                socket.Disconnect(true);
            }
            finally
            {
                socket?.Close();
            }
        }

        private void InternetUnavailable()
        {
            if (!hasInternet)
            {
                // Already false, so repeated retry failures cause no new notification.
                return;
            }

            hasInternet = false;
            NotifyConnectionChange();
        }

        private void InternetAvailable()
        {
            Debug("InternetAvailable");
            hasInternet = true;
            // Clearing the handle marks that no probe is running.
            connectionDisposable = null;
            NotifyConnectionChange();
        }

        private void NotifyConnectionChange()
        {
            // Example: true, then false, then false again publishes true and false only once each.
            if (!lastNotifiedValue.HasValue || lastNotifiedValue.GetValueOrDefault() != hasInternet)
            {
                ConnectionStatePublishSubject.OnNext(hasInternet);
            }            
            
            lastNotifiedValue = hasInternet;
        }

        private void OnApplicationPause(bool pause)
        {
            // Only a pause with a probe running needs work; resuming restarts nothing here.
            if (!pause || connectionDisposable == null)
            {
                return;
            }

            // Disposing stops the retry loop, and clearing the handle lets a later check start a
            // new probe.
            connectionDisposable.Dispose();
            connectionDisposable = null;
        }

        private void OnApplicationQuit()
        {
            if (connectionDisposable == null)
            {
                return;
            }

            connectionDisposable.Dispose();
            connectionDisposable = null;
        }

        public IObservable<bool> GetConnectionObservable()
        {
            return ConnectionStatePublishSubject;
        }
    }
}
