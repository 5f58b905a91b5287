using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Enhanced_Copy.Tests
{
    [Collection("Program")]
    public class UpdateTests : IDisposable
    {
        private Process mServer;
        private String mAddress;

        /// <summary>
        /// Starts the update server's stand-in on a free port of this machine.
        /// </summary>
        public UpdateTests()
        {
            // Port 0 makes the system choose a free port; the listener is stopped at once so the
            // script can bind that port itself.
            TcpListener tListener = new TcpListener(IPAddress.Loopback, 0);
            tListener.Start();
            int tPort = ((IPEndPoint)tListener.LocalEndpoint).Port;
            tListener.Stop();
            ProcessStartInfo tStart = new ProcessStartInfo("python3", "\"" + Path.Combine(TestSupport.stubsFolder(), "update_server.py") + "\" " + tPort);
            tStart.UseShellExecute = false;
            mServer = Process.Start(tStart);
            mAddress = "http://127.0.0.1:" + tPort + "/";
            // Tries to connect up to 100 times, 100 ms apart (about 10 seconds), so no test asks
            // before the server listens; if it never answers, the constructor still returns.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", tPort).Close();
                    break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            mServer.Kill();
            swCurrentVersion.setWebAddress(TestSupport.NO_SERVER);
        }

        /// <summary>
        /// Asks for the latest version: the answer, or the error's message.
        /// </summary>
        private static object ask(String pVersion)
        {
            object tAnswer = null;
            ManualResetEvent tDone = new ManualResetEvent(false);
            // Both handlers fill tAnswer and set the same event, so callers tell the outcome apart
            // by type: a swLatestVersion or an error message string.
            swGetLatestEventHandler tLatest = delegate(swLatestVersion pLatest) { tAnswer = pLatest; tDone.Set(); };
            swErrorEventHandler tError = delegate(String pMessage) { tAnswer = pMessage; tDone.Set(); };
            swCurrentVersion.LatestCallback += tLatest;
            swCurrentVersion.ErrorCallback += tError;
            try
            {
                swCurrentVersion.getLatestVersionAync(pVersion);
                Assert.True(tDone.WaitOne(30000));
                return tAnswer;
            }
            finally
            {
                // The callbacks are static events, so the handlers are removed even when the wait
                // fails; otherwise they would fire again in later tests.
                swCurrentVersion.LatestCallback -= tLatest;
                swCurrentVersion.ErrorCallback -= tError;
            }
        }

        [Fact]
        public void ServerReportsANewerVersionWithItsURLAndTheSameVersionAsCurrent()
        {
            swCurrentVersion.setWebAddress(mAddress);
            swLatestVersion tNewer = (swLatestVersion)ask("1.0.0.0");
            Assert.Equal("2.0.0.0", tNewer.mVersion);
            Assert.Equal("https://updates.example/EnhancedCopy-2.0.0.0.zip", tNewer.mUpdateURL);
            Assert.False(tNewer.mIsCurrent);
            // Asking with the version the server reports marks the answer as current.
            Assert.True(((swLatestVersion)ask("2.0.0.0")).mIsCurrent);
        }

        [Fact]
        public void UnreachableServerIsReportedThroughTheErrorCallback()
        {
            swCurrentVersion.setWebAddress(TestSupport.NO_SERVER);
            Assert.IsType<String>(ask("1.0.0.0"));
        }

        [Fact]
        public void WindowShowsTheNewerVersion()
        {
            swCurrentVersion.setWebAddress(mAddress);
            String tShown = null;
            // The program's window is handed to this delegate, which waits up to 30 seconds for
            // lblUpdate to be filled and then closes the window so Main returns.
            TestSupport.run(() => TestSupport.runMain(), delegate(Form pWindow)
            {
                Label tUpdate = TestSupport.control<Label>(pWindow, "lblUpdate");
                TestSupport.waitFor(pWindow, () => tUpdate.Text != "");
                tShown = TestSupport.onUi(pWindow, () => tUpdate.Text);
                TestSupport.onUi(pWindow, pWindow.Close);
            });
            Assert.Equal("Version 2.0.0.0 is available: https://updates.example/EnhancedCopy-2.0.0.0.zip", tShown);
        }
    }
}
