/*
 * Runs the livestreamer executable that lives in a "Livestreamer" folder beside the application,
 * for three jobs: reading its version, listing a Twitch channel's quality options, and preparing a
 * process that serves a stream over local HTTP. The static Livestreamer class builds executables
 * for the fixed path and caches the version after its first lookup. Each LivestreamerExecutable
 * keeps one ProcessStartInfo with redirected streams and no window, and each method sets that
 * object's Arguments before using it.
 */
using Clitch.Twitch;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace Clitch.Livestreamer
{
    public static class Livestreamer
    {
        public static readonly string APPLICATION_FOLDER = Path.Combine(System.Windows.Forms.Application.StartupPath, "Livestreamer");
        public static readonly string EXECUTABLE_PATH = Path.Combine(APPLICATION_FOLDER, "livestreamer.exe");

        /// <summary>
        /// Null until the first GetVersion; later calls return this value without starting the
        /// process again.
        /// </summary>
        private static Version CurrentVersion = null;

        public static LivestreamerExecutable GetExecutable()
        {
            return new LivestreamerExecutable(EXECUTABLE_PATH);
        }

        public static Version GetVersion()
        {
            if(CurrentVersion == null) CurrentVersion = GetExecutable().GetVersion();
            return CurrentVersion;
        }
    }

    public class LivestreamerExecutable
    {
        private ProcessStartInfo ProcessInfo = new ProcessStartInfo();

        public LivestreamerExecutable(string file)
        {
            this.ProcessInfo.UseShellExecute = false;
            this.ProcessInfo.RedirectStandardInput = true;
            this.ProcessInfo.RedirectStandardOutput = true;
            this.ProcessInfo.RedirectStandardError = true;
            this.ProcessInfo.CreateNoWindow = true;
            this.ProcessInfo.FileName = file;
        }

        public string GetFileName()
        {
            return this.ProcessInfo.FileName;
        }

        public Version GetVersion()
        {
            // The version is read from standard error, not standard output.
            this.ProcessInfo.Arguments = "--version";

            Process process = Process.Start(this.ProcessInfo);

            StreamReader standardError = process.StandardError;
            // The error stream is read to its end before WaitForExit, so the wait only starts once
            // the process has closed that stream.
            string output = standardError.ReadToEnd();
            standardError.Close();

            process.WaitForExit();
            process.Dispose();

            // The executable's file name is removed from the text and the rest goes to the Version
            // constructor, which throws if what remains is not a dotted number.
            return new Version(output.Replace(Path.GetFileName(this.ProcessInfo.FileName), ""));
        }

        public List<string> GetQualityOptions(string streamName)
        {
            // For stream name "foo" the arguments become "twitch.tv/foo" in quotes, followed by -l
            // none -j, so logging is off and the JSON output below can be parsed.
            this.ProcessInfo.Arguments = string.Format("{0} -l none -j", QuoteArgument(string.Format("twitch.tv/{0}", streamName)));

            Process process = Process.Start(this.ProcessInfo);

            StreamReader standardOutput = process.StandardOutput;
            string output = standardOutput.ReadToEnd();
            standardOutput.Close();

            process.WaitForExit();
            process.Dispose();

            JObject json = JObject.Parse(output);
            // An "error" key in the JSON is taken as the stream being unavailable and raised with
            // its text.
            if (json["error"] != null) throw new StreamOfflineException(json["error"].ToString());

            List<string> qualityOptions = new List<string>();
            // Only the keys under "streams" are kept, as quality names, in the JSON object's
            // order.
            foreach (KeyValuePair<string, JToken> stream in (JObject)json["streams"])
                qualityOptions.Add(stream.Key);

            return qualityOptions;
        }

        public LivestreamerHttpHost CreateHttpHost(Twitch.Stream stream, string quality)
        {
            // --player-external-http makes livestreamer serve the stream over HTTP instead of
            // starting a player, and -l info keeps the log lines from which LivestreamerHttpHost
            // reads the served address.
            this.ProcessInfo.Arguments = string.Format("{0} {1} -l info --player-external-http", QuoteArgument(string.Format("twitch.tv/{0}", stream.ChannelInfo.Name)), QuoteArgument(quality));

            // The process is only created here; LivestreamerHttpHost.Start launches it.
            return new LivestreamerHttpHost(
                    new Process()
                    {
                        StartInfo = this.ProcessInfo
                    },
                    stream
                );
        }

        /// <summary>
        /// Wraps a value in double quotes by Windows command-line rules: backslashes are counted
        /// and doubled only when a quote or the closing quote follows. For example, a\"b becomes
        /// "a\\\"b", with three backslashes before the quote, and c:\dir\ becomes "c:\dir\\".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Null is treated as empty and yields a pair of empty quotes.
            if (value == null) value = "";

            StringBuilder quoted = new StringBuilder("\"");
            int backslashes = 0;

            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                if (c == '"')
                    quoted.Append('\\', backslashes * 2 + 1);
                else
                    quoted.Append('\\', backslashes);

                backslashes = 0;
                quoted.Append(c);
            }

            // Trailing backslashes are doubled so they do not escape the closing quote.
            quoted.Append('\\', backslashes * 2);
            quoted.Append('"');

            return quoted.ToString();
        }
    }

    /// <summary>
    /// Raised by GetQualityOptions when livestreamer reports an error for the channel.
    /// </summary>
    internal class StreamOfflineException : Exception
    {
        public StreamOfflineException()
        {

        }

        public StreamOfflineException(string message) : base(message)
        {

        }
    }
}
