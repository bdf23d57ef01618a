/*
 * Calls Start on each Startable passed to the constructor, and calling Execute again starts them
 * again.
 */
using Almenix.Core.Processors;
using Commons.Extensions;

namespace Almenix.Core.Actions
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
            startables.ForEach(startable => startable.Start());
        }
    }
}
