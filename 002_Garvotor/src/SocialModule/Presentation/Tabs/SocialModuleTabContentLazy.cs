/*
 * Defers a setup action until first use. Every Execute call then runs the post-instantiate action
 * with a referral string.
 */
using System;

namespace SocialModule.Presentation.Tabs
{
    public class SocialModuleTabContentLazy
    {
        private readonly Action instantiation;
        private readonly Action<string> postInstantiate;
        private bool initialized;

        public SocialModuleTabContentLazy(Action instantiation, Action<string> postInstantiate)
        {
            this.instantiation = instantiation;
            this.postInstantiate = postInstantiate;
        }

        public void Instantiate()
        {
            // instantiation runs at most once. If it throws, the flag stays false and the next
            // call tries again.
            if (!initialized)
            {
                instantiation();
            }

            initialized = true;
        }

        public void Execute(string referral)
        {
            Instantiate();
            // This runs on every Execute, not only the first.
            postInstantiate(referral);
        }
    }
}
