/*
 * Starts a controller process for tests and stops it again. The constructor copies a controller
 * build into a new temporary folder and picks a free loopback port. It writes that port and any
 * extra appSettings into the copy's config, starts the controller under mono-service and blocks
 * until the port accepts TCP connections. Output and error lines are gathered under a lock so
 * tests can attach them to failed asserts. Dispose stops the process, first with SIGTERM and then
 * with a kill, and deletes the temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;

namespace Tests.Shared
{
    /// <summary>
    /// Runs the built controller (SoloController.exe) under mono-service from a temporary copy of
    /// its bin folder, on a free TCP port written into the copy's SoloController.exe.config, and
    /// stops it with SIGTERM on Dispose. A test project gets the controller into its own bin folder
    /// with a ProjectReference to 002_App/SoloController.csproj; other appSettings (for example
    /// SimulatedPrinterAttached) can be given to the constructor.
    /// </summary>
    public sealed class ControllerProcess : IDisposable
    {
        /// <summary>
        /// Both the config file name (this plus ".config") and the lookup for a build use this
        /// name.
        /// </summary>
        private const string ExeName = "SoloController.exe";
        private static readonly TimeSpan StartTimeout = TimeSpan.FromSeconds(60);
        private static readonly TimeSpan StopTimeout = TimeSpan.FromSeconds(30);

        private readonly Process process;
        private readonly string folder;
        private readonly System.Text.StringBuilder output = new System.Text.StringBuilder();

        /// <summary>
        /// A null binFolder means FindBinFolder is used. The Guid's "N" format gives a folder name
        /// of 32 hex digits, so concurrent controllers never share a folder.
        /// </summary>
        public ControllerProcess(IDictionary<string, string> settings = null, string binFolder = null)
        {
            binFolder = binFolder ?? FindBinFolder();
            folder = Path.Combine(Path.GetTempPath(), "solo-" + Guid.NewGuid().ToString("N"));
            CopyFolder(binFolder, folder);

            Port = FreePort();
            BaseAddress = new Uri("net.tcp://localhost:" + Port + "/");

            // The caller's dictionary is copied and left unchanged. ControllerBaseAddress is
            // always overwritten with the chosen port, even if the caller passed one.
            var values = new Dictionary<string, string>(settings ?? new Dictionary<string, string>());
            values["ControllerBaseAddress"] = BaseAddress.ToString();
            WriteSettings(Path.Combine(folder, ExeName + ".config"), values);

            // The lock file is placed inside the copy, so each controller has its own. -d makes
            // the copy the service's directory.
            var start = new ProcessStartInfo("mono-service",
                "--debug -l:\"" + Path.Combine(folder, "solo.lock") + "\" -d:\"" + folder + "\" \"" + Path.Combine(folder, ExeName) + "\"")
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // The handlers run on other threads and share the builder with Output, hence the
            // locks. Reading starts only after both handlers are attached.
            process = Process.Start(start);
            process.OutputDataReceived += (s, e) => { lock (output) { output.AppendLine(e.Data); } };
            process.ErrorDataReceived += (s, e) => { lock (output) { output.AppendLine(e.Data); } };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            // If the wait fails, it has already disposed this instance before throwing, because a
            // constructor that throws leaves the caller nothing to dispose.
            WaitUntilListening();
        }

        /// <summary>The controller's base address, e.g. net.tcp://localhost:40123/.</summary>
        public Uri BaseAddress { get; private set; }

        public int Port { get; private set; }

        /// <summary>The folder the controller runs in (its SystemLog.log is written there).</summary>
        public string Folder
        {
            get { return folder; }
        }

        /// <summary>The address of one of the controller's endpoints (SoloStatus, SoloBuild...).</summary>
        public Uri Endpoint(string name)
        {
            return new Uri(BaseAddress, name);
        }

        /// <summary>True once the controller process has ended.</summary>
        public bool HasExited
        {
            get { return process.HasExited; }
        }

        /// <summary>What the controller process wrote to its standard output and error.</summary>
        public string Output
        {
            get { lock (output) { return output.ToString(); } }
        }

        /// <summary>
        /// Sends SIGTERM and waits for the process to end; true when it ended in time.
        /// </summary>
        public bool Stop()
        {
            // SIGTERM is sent through the external kill command, which is waited for. If the
            // process has already ended, only the WaitForExit runs, and it returns true at once.
            if (!process.HasExited)
            {
                using (var kill = Process.Start(new ProcessStartInfo("kill", "-TERM " + process.Id) { UseShellExecute = false }))
                {
                    kill.WaitForExit();
                }
            }

            // Returns false when the process is still running after 30 s; Dispose then kills it.
            return process.WaitForExit((int)StopTimeout.TotalMilliseconds);
        }

        public void Dispose()
        {
            if (!Stop())
            {
                process.Kill();
                process.WaitForExit();
            }

            process.Dispose();

            // Deleting the folder is best effort: a file still held open makes it throw
            // IOException or UnauthorizedAccessException, and the folder is then left behind.
            try
            {
                Directory.Delete(folder, true);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>
        /// A successful connect only shows that something is listening on the port; the connection
        /// is closed again at once. It polls every 250 ms for up to 60 s. It stops early with the
        /// collected output if the process has already ended.
        /// </summary>
        private void WaitUntilListening()
        {
            var watch = Stopwatch.StartNew();
            while (watch.Elapsed < StartTimeout)
            {
                if (process.HasExited)
                {
                    throw new InvalidOperationException("The controller ended at start-up:" + Environment.NewLine + Output);
                }

                try
                {
                    using (var client = new TcpClient())
                    {
                        client.Connect(IPAddress.Loopback, Port);
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(250);
                }
            }

            Dispose();
            throw new TimeoutException("The controller did not answer on port " + Port + ":" + Environment.NewLine + Output);
        }

        /// <summary>
        /// A ProjectReference puts the controller next to the test assembly, and that folder wins.
        /// Otherwise each parent folder is searched for 002_App/bin. The most recently written
        /// SoloController.exe found there in any subfolder is used.
        /// </summary>
        private static string FindBinFolder()
        {
            string here = AppDomain.CurrentDomain.BaseDirectory;
            if (File.Exists(Path.Combine(here, ExeName)))
            {
                return here;
            }

            // else the newest build under 002_App/bin of the checkout the tests run from
            for (var dir = new DirectoryInfo(here); dir != null; dir = dir.Parent)
            {
                string bin = Path.Combine(dir.FullName, "002_App", "bin");
                if (Directory.Exists(bin))
                {
                    var exe = new DirectoryInfo(bin).GetFiles(ExeName, SearchOption.AllDirectories)
                                                    .OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault();
                    if (exe != null)
                    {
                        return exe.DirectoryName;
                    }
                }
            }

            throw new FileNotFoundException(ExeName + " was not found; build 002_App/SoloController.csproj first.");
        }

        /// <summary>
        /// Only the top-level files are copied; subfolders are not.
        /// </summary>
        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from))
            {
                string name = Path.GetFileName(file);
                // a log left by an earlier run is not copied
                if (!name.StartsWith("SystemLog.", StringComparison.Ordinal))
                {
                    File.Copy(file, Path.Combine(to, name));
                }
            }
        }

        /// <summary>
        /// Port 0 makes the system assign a free port, which is read and released before the
        /// controller is started on it.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Keeps an existing config and its other content. When there is no appSettings element, a
        /// new one is put first under the root. Each key updates its existing add element or
        /// appends a new one; for example, SimulatedPrinterAttached=true is added next to
        /// ControllerBaseAddress.
        /// </summary>
        private static void WriteSettings(string path, IDictionary<string, string> values)
        {
            XDocument doc = File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement("configuration"));
            XElement appSettings = doc.Root.Element("appSettings");
            if (appSettings == null)
            {
                appSettings = new XElement("appSettings");
                doc.Root.AddFirst(appSettings);
            }

            foreach (var pair in values)
            {
                XElement add = appSettings.Elements("add").FirstOrDefault(e => (string)e.Attribute("key") == pair.Key);
                if (add == null)
                {
                    appSettings.Add(new XElement("add", new XAttribute("key", pair.Key), new XAttribute("value", pair.Value)));
                }
                else
                {
                    add.SetAttributeValue("value", pair.Value);
                }
            }

            doc.Save(path);
        }
    }
}
