/*
 * Starts the CommServer service as a child process and talks to it over its TCP port. The
 * constructor copies the executable into a fresh temporary folder, takes a port the OS reports
 * free, writes an app config naming that port and the controller address, and launches the service
 * with mono-service. Ask connects anew for each request and retries while the service is still
 * starting, and AskUntil repeats Ask until an expected line appears. Dispose must come last: it
 * sends SIGTERM, waits, forces the exit if needed and removes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace CommServer.Tests
{
    /// <summary>
    /// Runs CommServer.exe under mono-service from a temporary folder, listening on a free port and
    /// polling the given controller address, and stops it with SIGTERM on Dispose. Ask sends one
    /// request line and returns the answer up to its closing empty line.
    /// </summary>
    public sealed class CommServerProcess : IDisposable
    {
        private const string ExeName = "CommServer.exe";
        private readonly Process process;
        private readonly string folder;
        private readonly int port;

        public CommServerProcess(Uri controllerAddress)
        {
            // Each instance gets its own GUID-named folder, so servers started side by side never
            // share an executable, config or lock file.
            folder = Path.Combine(Path.GetTempPath(), "commserver-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ExeName), Path.Combine(folder, ExeName));

            // Binding to port 0 lets the OS choose a free port; the listener is stopped at once so
            // that the service can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // The config is saved beside the copied executable as CommServer.exe.config, the file
            // the .NET configuration system reads for that executable.
            new XDocument(new XElement("configuration", new XElement("appSettings",
                new XElement("add", new XAttribute("key", "ControllerBaseAddress"), new XAttribute("value", controllerAddress)),
                new XElement("add", new XAttribute("key", "ListenerPort"), new XAttribute("value", port)))))
                .Save(Path.Combine(folder, ExeName + ".config"));

            // -l places the lock file and -d the working directory inside the temporary folder, so
            // deleting the folder in Dispose also removes the lock.
            process = Process.Start(new ProcessStartInfo("mono-service",
                "--debug -l:\"" + Path.Combine(folder, "commserver.lock") + "\" -d:\"" + folder + "\" \"" + Path.Combine(folder, ExeName) + "\"")
            {
                WorkingDirectory = folder,
                UseShellExecute = false
            });
        }

        public string Ask(string request)
        {
            // A SocketException, such as a refused connection before the service has bound its
            // port, is retried up to 80 times 250 ms apart (about 20 seconds); on the 81st failure
            // the filter is false and the exception propagates.
            for (int i = 0; ; i++)
            {
                try
                {
                    // With a 10-second receive timeout, a server that stops answering makes the
                    // read throw instead of hanging the test; that exception is not a
                    // SocketException, so it is not retried.
                    using (var client = new TcpClient { ReceiveTimeout = 10000 })
                    {
                        client.Connect(IPAddress.Loopback, port);
                        return Ask(client.GetStream(), request);
                    }
                }
                catch (SocketException) when (i < 80)
                {
                    Thread.Sleep(250); // still starting
                }
            }
        }

        private static string Ask(NetworkStream stream, string request)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(request + "\n");
            stream.Write(bytes, 0, bytes.Length);
            var answer = new StringBuilder();
            var buffer = new byte[8192];
            int count;
            // Every answer ends with an empty line, so reading stops once the text ends in two
            // newlines, or when Read returns 0 because the server closed the connection.
            while (!answer.ToString().EndsWith("\n\n", StringComparison.Ordinal)
                   && (count = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                answer.Append(Encoding.UTF8.GetString(buffer, 0, count));
            }
            return answer.ToString();
        }

        /// <summary>
        /// Asks until the answer holds the expected line (the worker polls once a second).
        /// </summary>
        public string AskUntil(string request, string line)
        {
            string answer = Ask(request);
            // The expected text must sit between two newlines, so only a whole line matches and a
            // match on the answer's first line is not found; up to 120 further asks, 250 ms apart.
            for (int i = 0; i < 120 && !answer.Contains("\n" + line + "\n"); i++)
            {
                Thread.Sleep(250);
                answer = Ask(request);
            }
            // After the last try the answer is returned whether or not it matched, and the
            // caller's assertion decides.
            return answer;
        }

        public void Dispose()
        {
            // The kill command's SIGTERM lets mono-service stop the service in order, whereas
            // Process.Kill would end it at once.
            if (!process.HasExited)
            {
                using (var kill = Process.Start(new ProcessStartInfo("kill", "-TERM " + process.Id) { UseShellExecute = false }))
                {
                    kill.WaitForExit();
                }
            }
            // The orderly stop gets up to 30 seconds before it is forced.
            if (!process.WaitForExit(30000))
            {
                process.Kill();
            }
            process.Dispose();
            // An IOException while deleting, for instance from a file still held open, is ignored
            // so that disposal itself does not fail the test.
            try
            {
                Directory.Delete(folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
