using System;
using System.Collections;
using System.Reflection;
using Garvotor.Sylania.Shared.Infrastructure.Provider;

namespace Tests.Economy
{
    /// <summary>
    /// Puts the game's shared registry (DependencyProvider) back as a test found it. The modules a test starts fill
    /// it as the start does (the shop's and the piggy bank's address resolver and gateways among them), and the
    /// tests that follow in the same process would otherwise find them there.
    /// </summary>
    internal sealed class RegistrySnapshot : IDisposable
    {
        private static readonly IDictionary Instances = (IDictionary) typeof(DependencyProvider)
            .GetField("instances", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        private readonly Hashtable saved = new Hashtable();

        public RegistrySnapshot()
        {
            foreach (DictionaryEntry entry in Instances)
            {
                saved.Add(entry.Key, entry.Value);
            }
        }

        public void Dispose()
        {
            Instances.Clear();
            foreach (DictionaryEntry entry in saved)
            {
                Instances.Add(entry.Key, entry.Value);
            }
        }
    }
}
