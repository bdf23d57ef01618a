/*
 * Picks the item-request base URL for the current microservices environment and returns a shared
 * gateway built with it. Create reads the environment on every call, but only the first call
 * constructs the HttpItemRequestGateway. Later calls return that same instance even if the
 * environment has changed since.
 */
using System;
using Garvotor.Sylania.Shared.Core.Factories;
using static Garvotor.Sylania.Shared.Infrastructure.ApiEnvironments;

namespace Garvotor.Sylania.ItemRequest.Core.Infrastructure
{
    public static class ItemRequestGatewayFactory
    {
        private const string DevEndpoint = "http://dev.api-host.example:9200/api";
        private const string StagingEndpoint = "http://stg.api-host.example/itemrequest/api";
        private const string ProdEndpoint = "https://item-request.api-host.example/api";

        private static ItemRequestGateway instance;

        public static ItemRequestGateway Create()
        {
            var endpoint = ToItemRequestEndpoint(
                InfrastructureFactory.ApiEnvironments()
                    .GetMicroservicesEnvironment());
            return instance ?? (instance = new HttpItemRequestGateway(endpoint));
        }

        /// <summary>
        /// Each of the three known environments maps to its own endpoint; any other enum value
        /// throws before the cached instance is consulted.
        /// </summary>
        private static string ToItemRequestEndpoint(ApiEnvironment microservicesEnvironment)
        {
            switch (microservicesEnvironment)
            {
                case ApiEnvironment.Production:
                    return ProdEndpoint;
                case ApiEnvironment.Development:
                    return DevEndpoint;
                case ApiEnvironment.Staging:
                    return StagingEndpoint;
                default:
                    throw new ArgumentOutOfRangeException(nameof(microservicesEnvironment), microservicesEnvironment, null);
            }
        }
    }
}
