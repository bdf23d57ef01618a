/*
 * Disconnects and clears stored credentials, then closes the database, logging once both steps
 * complete.
 */
using System;
using Quadevel.Core.Domain.Connections;
using Quadevel.Core.Utils;
using UniRx;

namespace Quadevel.Core.Actions.Connections {
    public class Disconnect {
        private readonly ConnectionService connectionService;
        private readonly CloseDB closeDb;

        public Disconnect(ConnectionService connectionService, CloseDB closeDb) {
            this.connectionService = connectionService;
            this.closeDb = closeDb;
        }

        public void Execute() {
            // Concat subscribes to the observable from closeDb.Execute only after the disconnect
            // step completes. If either step errors, the chain ends and the success log is
            // skipped.
            Observable
                .Start(() => { connectionService.DisconnectAndClearCredentials(); })
                .Concat(closeDb.Execute())
                .Subscribe(
                    _ => { },
                    exception => { },
                    () => { QuadeVelLog.Info(this, "Successfully"); });
        }
    }
}
