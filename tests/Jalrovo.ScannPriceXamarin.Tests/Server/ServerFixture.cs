using System;
using Xunit;

namespace Jalrovo.ScannPriceXamarin.Tests.Server
{
    /// <summary>
    /// Starts the store server's replacement once, in this process, on a free loopback port; a
    /// test class joins with [Collection(ServerCollection.Name)] and takes this fixture in its
    /// constructor (BaseAddress for the app's WebApiAddress, Store for what the app wrote).
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        public ScannPriceServer.Server Server { get; } = ScannPriceServer.Server.Start(0);

        public string BaseAddress => Server.BaseAddress;

        public ScannPriceServer.Store Store => Server.Store;

        public void Dispose() => Server.Dispose();
    }

    /// <summary>
    /// The tests that share one running server.
    /// </summary>
    [CollectionDefinition(Name)]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
        public const string Name = "ScannPrice server";
    }
}
