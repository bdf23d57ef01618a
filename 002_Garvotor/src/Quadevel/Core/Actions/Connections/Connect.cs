/*
 * Runs the connection with the given username and cookie through Observable.Start, so Execute
 * returns without waiting for Connect to finish.
 */
using System;
using Quadevel.Core.Domain.Connections;
using Quadevel.Core.Utils;
using UniRx;

namespace Quadevel.Core.Actions.Connections {
    public class Connect {
        private readonly ConnectionService xmppConnectionService;

        public Connect(ConnectionService xmppConnectionService) {
            this.xmppConnectionService = xmppConnectionService;
        }

        public void Execute(string username, string cookie) {
            Observable.Start(() => { xmppConnectionService.Connect(username, cookie); }).Subscribe();
        }
    }
}
