using System;
using System.IO;
using BraroDex.Server;
using Xunit;

namespace BraroDex.Tests
{
    /// <summary>The server stand-in on loopback, the program's server setting pointed at it, and a fresh settings file.</summary>
    public sealed class ProgramFixture : IDisposable
    {
        public ServerHost Server { get; }

        public ProgramFixture()
        {
            // Set before the server starts and before any phone launches, so every launch reads
            // this settings file.
            Environment.SetEnvironmentVariable("BRARODEX_SETTINGS_FILE", Path.Combine(Path.GetTempPath(), "brarodex-test-" + Guid.NewGuid().ToString("N") + ".json"));
            Server = ServerHost.Start(0, 9600);
            // The phone is pointed at whatever web port the server reports once it has started.
            Environment.SetEnvironmentVariable("BRARODEX_SERVER", "127.0.0.1:" + Server.WebPort);
        }

        public void Dispose() => Server.Dispose();
    }

    /// <summary>
    /// Every class marked Collection("Program") shares this one fixture for the whole run.
    /// </summary>
    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture> { }
}
