/*
 * Holds app configuration entries in memory as one list that Save replaces wholesale. Lookups
 * match entries by key. Update rebuilds the list without any entry that shares the new entry's
 * key, appends the new entry and saves the result, so an updated entry always ends up last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.AppConfiguration.Model;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.AppConfiguration.Repository 
{
    public class AppConfigInMemoryRepository 
    {
        private List<AppConfig> configurationValues;

        public AppConfigInMemoryRepository()
        {
            configurationValues = new List<AppConfig>();
        }

        public virtual void Save(List<AppConfig> configurationValues)
        {
            // Keeps the caller's list reference, so later changes the caller makes to that list
            // show up here.
            this.configurationValues = configurationValues;
        }

        public virtual bool IsConfigured()
        {
            return !configurationValues.IsEmpty();
        }

        public virtual AppConfig GetConfiguration(string featureName) 
        {
            // First throws InvalidOperationException when no entry has this key, and returns the
            // earliest match when keys repeat.
            return configurationValues.First(config => config.GetKey().Equals(featureName));
        }

        public virtual List<AppConfig> GetConfigurations() 
        {
            return configurationValues;
        }

        public void Update(AppConfig appConfig) 
        {
            // Filtering into a new list drops every entry with the same key, so duplicates
            // collapse to the one appended below.
            var configs = GetConfigurations()
                .Where(AppConfigIsNotEqualsTo(appConfig))
                .ToList();

            configs.Add(appConfig);
            Save(configs);
        }

        private static Func<AppConfig, bool> AppConfigIsNotEqualsTo(AppConfig appConfig) =>
            (config) => !config.GetKey().Equals(appConfig.GetKey());
    }
}
