/*
 * Starts a fixed set of Startable objects by calling Start on each one, in the order they were
 * passed to the constructor.
 */
using ItemRequests.Core.Domain;

namespace ItemRequests.Core.Actions
{
    public class Init
    {
        private readonly Startable[] startables;

        public Init(params Startable[] startables)
        {
            this.startables = startables;
        }

        public void Execute()
        {
            foreach (var a in startables)
            {
                a.Start();
            }
        }
    }

}
