/*
 * Keeps configuration in three layers: the fetched list in memory, the last list saved on disk,
 * and the shipped file. Each lookup takes the first entry with the key from the current list
 * followed by the file list. Refresh never ends in error. Until Refresh has filled memory, lookups
 * read the disk list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.AppConfiguration.Model;
using Garvotor.Sylania.AppConfiguration.Repository;
using UniRx;

namespace Garvotor.Sylania.AppConfiguration.Service
{
    /// <summary>
    /// The application's configuration and feature toggles. Refresh fetches it and keeps it in memory
    /// and on disk; when the fetch fails, the last one saved on disk is used, or else the local file.
    /// A key missing from what was fetched answers with the local file's value.
    /// </summary>
    public class AppConfigService
    {
        private readonly AppConfigFetcher appConfigFetcher;
        private readonly AppConfigInDiskRepository diskRepository;
        private readonly AppConfigInMemoryRepository memoryRepository;

        public AppConfigService(AppConfigFetcher appConfigFetcher, AppConfigInDiskRepository diskRepository,
            AppConfigInMemoryRepository memoryRepository)
        {
            this.appConfigFetcher = appConfigFetcher;
            this.diskRepository = diskRepository;
            this.memoryRepository = memoryRepository;
        }

        public virtual IObservable<Unit> Refresh()
        {
            // Memory is saved before disk, and both saves happen before the Unit is emitted.
            return appConfigFetcher.FetchConfiguration()
                .Do(configurations =>
                {
                    memoryRepository.Save(configurations);
                    diskRepository.Save(configurations);
                })
                .AsUnitObservable()
                .Catch((Exception error) =>
                {
                    memoryRepository.Save(diskRepository.IsConfigured()
                        ? diskRepository.GetConfigurations()
                        : AppConfigInFileRepository.GetAll());
                    return Observable.ReturnUnit();
                });
        }

        public virtual bool IsEnabled(string key)
        {
            // A key found nowhere gives false.
            return Find(key).Select(config => config.GetBoolean()).DefaultIfEmpty(false).First();
        }

        public virtual string GetConfig(string key)
        {
            // A key found nowhere gives an empty string.
            return Find(key).Select(config => config.GetString()).DefaultIfEmpty(string.Empty).First();
        }

        public virtual int GetConfig(string key, int defaultValue)
        {
            int value;
            // "30" gives 30. "abc", or an empty string from a missing key, gives defaultValue.
            return int.TryParse(GetConfig(key), out value) ? value : defaultValue;
        }

        private IEnumerable<AppConfig> Find(string key)
        {
            // Take(1) makes the current list win. For example, a key in both memory and the file
            // answers with memory's value, while a key only in the file answers with the file's
            // value.
            return Current().Concat(AppConfigInFileRepository.GetAll()).Where(config => config.GetKey() == key).Take(1);
        }

        private List<AppConfig> Current()
        {
            // If memory is not configured, the disk list is used as it is, and the file still
            // answers any keys missing from it.
            if (memoryRepository.IsConfigured())
            {
                return memoryRepository.GetConfigurations();
            }
            return diskRepository.GetConfigurations();
        }
    }
}
