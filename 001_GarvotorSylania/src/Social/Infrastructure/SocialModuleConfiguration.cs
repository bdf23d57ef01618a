/*
 * Maps the current microservices environment to the social module's app code and to its chat,
 * teams and platform endpoints, which SocialModuleAdapter passes to the module builder during
 * Initialize.
 */
using System;
using Garvotor.Sylania.Shared.Core.Factories;
using static Garvotor.Sylania.Shared.Infrastructure.ApiEnvironments;

namespace Garvotor.Sylania.Social.Infrastructure
{
    public static class SocialModuleConfiguration
    {
        /// <summary>
        /// Every property reads the environment again on each access and throws
        /// ArgumentOutOfRangeException for any environment other than Production, Development and
        /// Staging.
        /// </summary>
        public static string AppCode
        {
            get
            {
                switch (InfrastructureFactory.ApiEnvironments().GetMicroservicesEnvironment())
                {
                    case ApiEnvironment.Production: return "tc2";
                    // App code is the only setting with a distinct value in each of the three
                    // environments.
                    case ApiEnvironment.Development: return "tc2_dev";
                    case ApiEnvironment.Staging: return "tc2_stg";
                    default: throw new ArgumentOutOfRangeException();
                }
            }
        }

        public static string ChatEndpointCode
        {
            get
            {
                switch (InfrastructureFactory.ApiEnvironments().GetMicroservicesEnvironment())
                {
                    case ApiEnvironment.Production: return "chat.social.example";
                    // Development and Staging share the same chat host, and likewise share the
                    // teams host and the platform URL below.
                    case ApiEnvironment.Development: return "test.social.example";
                    case ApiEnvironment.Staging: return "test.social.example";
                    default: throw new ArgumentOutOfRangeException();
                }
            }
        }

        public static string TeamsEndpointCode
        {
            get
            {
                switch (InfrastructureFactory.ApiEnvironments().GetMicroservicesEnvironment())
                {
                    case ApiEnvironment.Production: return "api.social.example";
                    case ApiEnvironment.Development: return "test.social.example";
                    case ApiEnvironment.Staging: return "test.social.example";
                    default: throw new ArgumentOutOfRangeException();
                }
            }
        }

        public static string PlatformEndpointRest
        {
            get
            {
                switch (InfrastructureFactory.ApiEnvironments().GetMicroservicesEnvironment())
                {
                    case ApiEnvironment.Production: return "https://api.platform.example";
                    case ApiEnvironment.Development: return "https://api.platform-staging.example";
                    case ApiEnvironment.Staging: return "https://api.platform-staging.example";
                    default: throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
