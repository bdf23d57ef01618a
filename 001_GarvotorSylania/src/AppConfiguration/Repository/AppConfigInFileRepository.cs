using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.AppConfiguration.Model;
using Garvotor.Sylania.AppConfiguration.Infraestructure;
using Newtonsoft.Json;
using UnityEngine;

namespace Garvotor.Sylania.AppConfiguration.Repository
{
    /// <summary>
    /// The configuration shipped with the game: the toggles and values of the local file
    /// (Resources/AppConfig/local_config.json), and the ads configuration of each platform.
    /// </summary>
    public static class AppConfigInFileRepository
    {
        private const string LocalFile = "AppConfig/local_config";

        private static List<AppConfig> shipped;

        /// <summary>
        /// The file is read once; each call gets its own list.
        /// </summary>
        public static List<AppConfig> GetAll()
        {
            return new List<AppConfig>(shipped ?? (shipped = Read()));
        }

        private static List<AppConfig> Read()
        {
            var values = JsonConvert.DeserializeObject<List<AppConfig>>(Resources.Load<TextAsset>(LocalFile).text);
            values.AddRange(new AppConfigBuilder()
                .WithConfig("ads_configuration_ios", AdsIosConfiguration.AdsIosSnapshot, AdsIosConfiguration.AdsIosProd)
                .WithConfig("ads_configuration_android", AdsAndroidConfiguration.AdsAndroidSnapshot,
                    AdsAndroidConfiguration.AdsAndroidProd)
                .Build());
            return values;
        }

        public static List<string> GetAllKeys()
        {
            return GetAll().Select(config => config.GetKey()).ToList();
        }
    }
}
