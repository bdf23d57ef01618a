/*
 * Stores the app's configuration list as one JSON array in Unity PlayerPrefs under a single key.
 * It replaces entries by their GetKey value, and it falls back to AppConfigInFileRepository both
 * for the IsConfigured comparison and for in-progress toggles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.AppConfiguration.Model;
using Garvotor.Sylania.Shared.Core;
using Garvotor.FP;
using Newtonsoft.Json;
using UnityEngine;

namespace Garvotor.Sylania.AppConfiguration.Repository
{
    public class AppConfigInDiskRepository
    {
        private const string FirebaseKey = "AppConfig";

        public virtual void Save(List<Model.AppConfig> configurationValues)
        {
            var jsonValues = JsonConvert.SerializeObject(configurationValues);
            PlayerPrefs.SetString(FirebaseKey, jsonValues);
            PlayerPrefs.Save();
        }

        public virtual void Update(Model.AppConfig appConfig)
        {
            // Drops every stored entry whose key equals the new one, then appends the new one, so
            // an update replaces rather than duplicates and moves that entry to the end; Save
            // rewrites the whole list.
            var notUpdatedValues = GetConfigurations().Where(AppConfigIsNotEqualsTo(appConfig)).ToList();
            notUpdatedValues.Add(appConfig);

            Save(notUpdatedValues);
        }

        public virtual bool IsConfigured()
        {
            var appConfigsInDiskRepository = GetConfigurations();
            var appConfigsInFileRepository = AppConfigInFileRepository.GetAll();
            var isConfigured = appConfigsInDiskRepository.ContainsAll(appConfigsInFileRepository);
            return isConfigured;
        }

        public virtual List<Model.AppConfig> GetConfigurations()
        {
            var json = PlayerPrefs.GetString(FirebaseKey);
            var appConfigurations = JsonConvert.DeserializeObject<List<Model.AppConfig>>(json);

            // A missing key makes GetString return an empty string, which Json.NET deserializes to
            // null, so callers get an empty list instead.
            return appConfigurations ?? new List<Model.AppConfig>();
        }

        public virtual List<Model.AppConfig> GetInProgressToggles()
        {
            var inProgressToggles = GetConfigurations()
                .Where(config => config.IsInProgress())
                .ToList();

            // Only when nothing stored is in progress are the file repository's in-progress
            // entries returned instead.
            if (inProgressToggles.IsEmpty())
                inProgressToggles = AppConfigInFileRepository.GetAll()
                    .Where(config => config.IsInProgress())
                    .ToList();

            return inProgressToggles;
        }

        private static Func<Model.AppConfig, bool> AppConfigIsNotEqualsTo(Model.AppConfig appConfig)
        {
            return config => !config.GetKey().Equals(appConfig.GetKey());
        }
    }
}
