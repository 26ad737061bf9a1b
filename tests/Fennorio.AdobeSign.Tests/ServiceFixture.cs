using AdobeSignServer;
using System;
using System.Collections.Generic;
using System.Configuration;
using Xunit;

namespace Fennorio.AdobeSign.Tests
{
    /// <summary>
    /// Starts the signing service stand-in on the port and with the credentials of App.config.
    /// ApiClient keeps its token in static state, so the tests that use the service run in one
    /// collection.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        private readonly SignServer server;

        public Settings Settings { get; }

        public ServiceFixture()
        {
            var appSettings = ConfigurationManager.AppSettings;
            Settings = new Settings
            {
                Port = new Uri(appSettings["ApiAccessPoint"]).Port,
                ClientId = appSettings["ClientId"],
                ClientSecret = appSettings["ClientSecret"],
                RefreshToken = appSettings["RefreshToken"],
                AccessTokenLifetimeSeconds = 3600,
                ProcessingDelayMilliseconds = 300,
                LibraryDocuments = new List<string> { "Retail Installment Contract", "Lease Agreement", "Service Plan" }
            };
            server = new SignServer(Settings);
            server.Start();
        }

        public void Dispose()
        {
            server.Stop();
        }
    }

    [CollectionDefinition("Service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
    }
}
