using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SocialModule.Core.Infraestructure.Connection;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>What many tests share: a free port on this machine, frames run until a condition, a device that is online.</summary>
    internal static class Helpers
    {
        internal static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Runs frames, a pause between two, until DONE holds, failing once the real-time limit has passed.</summary>
        internal static void RunFramesUntil(Func<bool> done, int limitMilliseconds = 20000, int pauseMilliseconds = 5)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.ElapsedMilliseconds < limitMilliseconds, "timed out");
                FrameLoop.RunFrame();
                Thread.Sleep(pauseMilliseconds);
            }
        }

        internal class Online : InternetNotifier
        {
            public UniRx.IObservable<bool> GetConnectionObservable() { return Observable.Return(true); }
            public bool IsConnected() { return true; }
        }
    }
}
