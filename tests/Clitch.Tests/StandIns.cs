/*
 * Launches python3 scripts from the stubs folder as local HTTP servers for the tests and kills
 * them on Dispose. Each script gets 0 as its last argument and prints its port as its first output
 * line, which the constructor reads to build Address. TwitchApiFixture holds one Twitch API server
 * per test class, and the assembly attribute turns off parallel tests because they share the
 * Settings and the environment variable written here.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Clitch.Tests
{
    /// <summary>
    /// Starts the stand-ins in stubs/ for the tests, each on a free port of 127.0.0.1.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        public static readonly string STUBS = FindStubs();

        private readonly Process Server;

        public Uri Address { get; private set; }

        public StandIn(string script, params string[] arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("python3", string.Format("\"{0}\" {1} 0", Path.Combine(STUBS, script), string.Join(" ", arguments)));
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            this.Server = Process.Start(info);
            // ReadLine blocks until the script prints its port, so the constructor returns only
            // after the server has announced it.
            this.Address = new Uri(string.Format("http://127.0.0.1:{0}/", this.Server.StandardOutput.ReadLine()));
        }

        /// <summary>
        /// The Twitch API stand-in, with Clitch's TwitchApiUri and the Livestreamer stand-in
        /// pointed at it.
        /// </summary>
        public static StandIn TwitchApi()
        {
            StandIn api = new StandIn(Path.Combine("twitch-api", "server.py"));
            Properties.Settings.Default["TwitchApiUri"] = api.Address.AbsoluteUri;
            Environment.SetEnvironmentVariable("CLITCH_TWITCH_API", api.Address.AbsoluteUri);
            return api;
        }

        public void Dispose()
        {
            // WaitForExit after Kill makes Dispose return only once the process has ended.
            this.Server.Kill();
            this.Server.WaitForExit();
        }

        private static string FindStubs()
        {
            DirectoryInfo folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the output folder, one parent at a time, until a folder holding stubs
            // is found.
            while (!Directory.Exists(Path.Combine(folder.FullName, "stubs")))
                folder = folder.Parent;
            return Path.Combine(folder.FullName, "stubs");
        }
    }

    public class TwitchApiFixture : IDisposable
    {
        public StandIn Api = StandIn.TwitchApi();

        public void Dispose()
        {
            this.Api.Dispose();
        }
    }
}
