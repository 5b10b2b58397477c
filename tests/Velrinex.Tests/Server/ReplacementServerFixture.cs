using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Velrinex.Tests.Server
{
    /// <summary>
    /// Starts the built replacement server (stubs/ReplacementServer) on a free loopback port and
    /// stops it when the tests are done.
    /// </summary>
    public sealed class ReplacementServerFixture : IDisposable
    {
        private readonly Process process;

        public ReplacementServerFixture()
        {
            // The port is picked here and passed to the server on its command line, so each
            // fixture gets its own port.
            Port = FreePort();
            // The tests project builds the server (ReferenceOutputAssembly=false) in the same
            // configuration as itself: .../tests/Velrinex.Tests/bin/<config>/net10.0/.
            var testBin = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            string configuration = testBin.Parent.Name;
            // Five steps up from bin/<config>/net10.0 reach the folder that holds both tests and
            // stubs.
            string root = testBin.Parent.Parent.Parent.Parent.Parent.FullName;
            string dll = Path.Combine(root, "stubs", "ReplacementServer", "bin", configuration, "net10.0", "ReplacementServer.dll");

            process = Process.Start(new ProcessStartInfo("dotnet") { ArgumentList = { dll, Port.ToString() }, UseShellExecute = false, RedirectStandardOutput = true });
            // Redirected output is drained so the server never blocks on a full pipe.
            process.OutputDataReceived += (s, e) => { };
            process.BeginOutputReadLine();

            var until = DateTime.Now.AddSeconds(30);
            // Polls every 100 ms until a TCP connect succeeds. It gives up if the server exits or
            // 30 seconds pass.
            while (!Answers(Port))
            {
                if (process.HasExited || DateTime.Now > until)
                    throw new InvalidOperationException("The replacement server did not start: " + dll);
                Thread.Sleep(100);
            }
        }

        public int Port { get; }

        public static int FreePort()
        {
            // Port 0 lets the system choose an unused port. The listener stops so the server can
            // bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static bool Answers(int port)
        {
            try
            {
                using var client = new TcpClient();
                client.Connect(IPAddress.Loopback, port);
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
            // Waits up to 5 seconds so the process has ended before its handle is disposed.
            process.WaitForExit(5000);
            process.Dispose();
        }
    }
}
