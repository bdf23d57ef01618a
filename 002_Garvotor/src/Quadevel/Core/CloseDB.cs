/*
 * Closes every repository it was given. Execute returns an observable whose work calls Close on
 * each of them in turn, then emits Unit.
 */
using System;
using Quadevel.Core.Domain;
using Quadevel.Core.Utils.Extensions;
using UniRx;

namespace Quadevel.Core
{
    public class CloseDB
    {
        private readonly Repository[] repositories;

        public CloseDB(params Repository[] repositories)
        {
            this.repositories = repositories;
        }

        public IObservable<Unit> Execute()
        {
            return Observable.Start(() => repositories.ForEach(repo => repo.Close()));
        }
    }
}
