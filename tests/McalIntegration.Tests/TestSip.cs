using System;
using System.Diagnostics;
using System.IO;
using McalIntegration;
using Xunit;

// The program keeps its state in statics (config, packages, variables, log), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace McalIntegration.Tests
{
    /// <summary>
    /// Temporary SIP trees for the tests. The tests build files with the machine's own paths and
    /// hand the program the backslash form it works with (MONO_IOMAP=all maps it back).
    /// </summary>
    internal static class TestSip
    {
        static TestSip()
        {
            Logging.Create();
        }

        /// <summary>
        /// Opens the program's log once; call it before any code that logs.
        /// </summary>
        public static void Init()
        {
        }

        public static string Win(string path)
        {
            return path.Replace('/', '\\');
        }

        public static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mcaltest_" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static void Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        /// <summary>
        /// A fresh copy of the example SIP; returns the path of its ExampleSip folder.
        /// </summary>
        public static string CopyExampleSip()
        {
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "ExampleSip");
            string target = Path.Combine(NewDir(), "ExampleSip");
            foreach (string dir in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(target + dir.Substring(source.Length));
            }
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                File.Copy(file, target + file.Substring(source.Length));
            }
            return target;
        }

        public static string ExampleConfig(string sip)
        {
            return Path.Combine(sip, "ThirdParty", "Integration", "MIPconfig.xml");
        }

        /// <summary>
        /// Parses the config and reads the SIP's packages as Program does at start.
        /// </summary>
        public static void Load(string config)
        {
            Init();
            DataContainer.McalPackagesInSip.Clear();
            ActionDataHandler.Variables.Clear();
            ConfigReader.ParseConfig(Win(config));
            typeof(Program).GetMethod("ReadPackagesFromSip", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
        }

        /// <summary>
        /// Runs the program as a process (mono, under the caller's display) and returns its exit code.
        /// </summary>
        public static int Run(string workDir, params string[] args)
        {
            string exe = typeof(Program).Assembly.Location;
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")))
            {
                WorkingDirectory = workDir,
                UseShellExecute = false,
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(info))
            {
                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                    throw new TimeoutException("McalIntegration " + string.Join(" ", args) + " did not end");
                }
                return process.ExitCode;
            }
        }
    }
}
