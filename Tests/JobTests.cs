/*
 * Integration tests that run the built DorriRel.exe under mono against a python3 HTTP stub, then
 * check the files it leaves behind. The stub starts once per fixture, and each line it writes to
 * stderr is collected in _requests. Before each test, bin/ is copied into a fresh temp folder and
 * the recorded requests are cleared. DorriRel runs in that folder with http_proxy pointing at the
 * stub. Tests then check the installed file version, the ini contents, the removal of update/, the
 * update log, the request counts, and dialog windows found with xdotool.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;

namespace DorriRel.Tests
{
    /// <summary>
    /// Runs the built DorriRel.exe as its own process (under the X display the test run has,
    /// for example from xvfb-run) against the update server stand-in, each in a fresh copy of bin/.
    /// </summary>
    [TestFixture]
    public class JobTests
    {
        /// <summary>
        /// Upper bound for each DorriRel run; RunDorriRel kills the process and fails the test when
        /// it is exceeded.
        /// </summary>
        private const int TimeLimitMs = 60000;
        /// <summary>
        /// Two directory levels above the directory the test assembly runs from; bin/ and stubs/
        /// are both resolved under it.
        /// </summary>
        private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
        /// <summary>
        /// Folder the stub serves; its files are the expected results that installed files are
        /// compared against.
        /// </summary>
        private static readonly string Served = Path.Combine(Root, "stubs", "server", "software", "update");

        private Process _server;
        /// <summary>
        /// Written from the asynchronous stderr reader and read by test code, so every access locks
        /// it.
        /// </summary>
        private readonly List<string> _requests = new List<string>();
        private int _port;
        private string _folder;

        [TestFixtureSetUp]
        public void StartServer()
        {
            // Port 0 makes the OS choose a free port; the listener is stopped at once so the
            // server script can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // The script path is quoted for spaces; the port is the script's only argument.
            ProcessStartInfo info = new ProcessStartInfo("python3", string.Format("\"{0}\" {1}", Path.Combine(Root, "stubs", "server.py"), _port));
            info.UseShellExecute = false;
            info.RedirectStandardError = true;
            _server = Process.Start(info);
            // The handler is attached before reading starts; a null Data marks the end of the
            // stream and is skipped.
            _server.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (_requests) _requests.Add(e.Data); };
            _server.BeginErrorReadLine();
            // Polls until the stub accepts a connection: up to 101 attempts 100 ms apart, about 10
            // s, after which the last SocketException fails fixture setup.
            for (int i = 0; ; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", _port).Close();
                    break;
                }
                catch (SocketException)
                {
                    if (i == 100) throw;
                    Thread.Sleep(100);
                }
            }
        }

        [TestFixtureTearDown]
        public void StopServer()
        {
            _server.Kill();
        }

        [SetUp]
        public void CopyOutputFolder()
        {
            // The "B" GUID format gives a braced unique name, so no two tests share a folder.
            _folder = Path.Combine(Path.GetTempPath(), "dorrirel-" + Guid.NewGuid().ToString("B"));
            Directory.CreateDirectory(_folder);
            // Only top-level files of bin/ are copied; subfolders are not.
            foreach (string file in Directory.GetFiles(Path.Combine(Root, "bin")))
            {
                File.Copy(file, Path.Combine(_folder, Path.GetFileName(file)));
            }
            // Clears the previous test's requests so that DownloadedFiles and the info.xml count
            // only see this test's traffic.
            lock (_requests) _requests.Clear();
        }

        [TearDown]
        public void DeleteFolder()
        {
            // Recursive, so folders DorriRel created, such as update/ and logs/, go too.
            Directory.Delete(_folder, true);
        }

        private Process StartDorriRel(string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "DorriRel.exe " + arguments);
            // DorriRel runs inside the copy, so relative paths resolve against the files this test
            // prepared.
            info.WorkingDirectory = _folder;
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            // HTTP clients that honour http_proxy send their requests to the stub, whatever host
            // the links name.
            info.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:" + _port;
            return Process.Start(info);
        }

        /// <summary>Runs DorriRel.exe to its own end and returns what it and its children printed.</summary>
        private string RunDorriRel(string arguments)
        {
            using (Process process = StartDorriRel(arguments))
            {
                // Output is read asynchronously before waiting, so a child that fills the pipe
                // buffer cannot block WaitForExit.
                var output = process.StandardOutput.ReadToEndAsync();
                if (!process.WaitForExit(TimeLimitMs))
                {
                    process.Kill();
                    // Assert.Fail throws, so nothing after this runs; the using block still
                    // disposes the process.
                    Assert.Fail("DorriRel.exe {0} did not exit within {1} ms", arguments, TimeLimitMs);
                }
                // The read finishes only when every writer has closed the pipe, which may include
                // processes DorriRel started; that close gets 10 s more.
                Assert.IsTrue(output.Wait(10000), "standard output was not closed");
                Thread.Sleep(200);
                return output.Result;
            }
        }

        private string[] DownloadedFiles()
        {
            lock (_requests)
            {
                // Each line containing "GET " counts as a download, except fetches of info.xml; a
                // forced update of brivinor.exe with one accessory yields 2.
                return _requests.FindAll(r => r.Contains("GET ") && !r.Contains("info.xml")).ToArray();
            }
        }

        /// <summary>Runs xdotool on the test run's X display and returns the window ids it printed.</summary>
        private static string[] XdoTool(string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("xdotool", arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process xdotool = Process.Start(info))
            {
                string output = xdotool.StandardOutput.ReadToEnd();
                xdotool.WaitForExit();
                // Empty entries are dropped, so no matching window gives an empty array, which the
                // callers read as "not found".
                return output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        private string InstalledVersion()
        {
            return FileVersionInfo.GetVersionInfo(Path.Combine(_folder, "brivinor.exe")).FileVersion;
        }

        private void AssertAnnouncedVersionInstalled()
        {
            Assert.AreEqual("1.1.0.0", InstalledVersion());
            Assert.AreEqual(File.ReadAllText(Path.Combine(Served, "brivinor.ini.new")), File.ReadAllText(Path.Combine(_folder, "brivinor.ini")));
            Assert.IsFalse(Directory.Exists(Path.Combine(_folder, "update")), "update/ is left");
        }

        [Test]
        public void ForcedUpdateDownloadsInstallsStopsAndRestartsTheMainProgram()
        {
            string briviNor = Path.Combine(_folder, "BriviNor");
            // A copy of sleep named BriviNor gives DorriRel a running process by that name for 120
            // s.
            File.Copy("/bin/sleep", briviNor);
            using (Process running = Process.Start(briviNor, "120"))
            {
                string output = RunDorriRel("silent force");

                AssertAnnouncedVersionInstalled();
                StringAssert.Contains("brivinor 1.1.0.0", output);
                // Two downloads: the main program and its ini accessory.
                Assert.AreEqual(2, DownloadedFiles().Length);
                // Exit within 5 s shows that DorriRel stopped the running copy.
                Assert.IsTrue(running.WaitForExit(5000), "the running BriviNor was not stopped");
            }
        }

        [Test]
        public void ForcedUpdateGivesUpWhenStoppingTheMainProgramIsCancelled()
        {
            string briviNor = Path.Combine(_folder, "BriviNor");
            File.Copy("/bin/sleep", briviNor);
            // Two running copies make DorriRel show a window titled Warning instead of stopping
            // them.
            using (Process first = Process.Start(briviNor, "120"))
            using (Process second = Process.Start(briviNor, "120"))
            using (Process dorriRel = StartDorriRel("silent force"))
            {
                try
                {
                    // Polls for the Warning window up to 300 times, 100 ms apart, about 30 s.
                    for (int i = 0; XdoTool("search --name ^Warning$").Length == 0; i++)
                    {
                        Assert.Less(i, 300, "no warning about more than one running BriviNor");
                        Thread.Sleep(100);
                    }
                    // Window ids are parsed as numbers and the largest is used when several
                    // windows are named Cancel.
                    string cancel = XdoTool("search --name ^Cancel$").OrderBy(long.Parse).Last();
                    // Moves the pointer 5 px into the Cancel window and left-clicks.
                    XdoTool("mousemove --window " + cancel + " 5 5 click 1");
                    // Waits 3 s so that any second warning would have time to appear before the
                    // checks.
                    Thread.Sleep(3000);

                    CollectionAssert.IsEmpty(XdoTool("search --name ^Warning$"), "the warning came back after Cancel");
                    Assert.IsFalse(first.HasExited || second.HasExited);
                    Assert.AreEqual("1.0.0.0", InstalledVersion());
                }
                finally
                {
                    // Kills all three in finally so that a failed assertion leaves nothing
                    // running.
                    dorriRel.Kill();
                    first.Kill();
                    second.Kill();
                }
            }
        }

        [Test]
        public void ForcedUpdateLogsAFileInUseThatCannotBeReplaced()
        {
            string ini = Path.Combine(_folder, "brivinor.ini");
            // The ini path is made an executable sleep and started, so the file is held by a
            // running process while DorriRel tries to replace it.
            File.Copy("/bin/sleep", ini);
            using (Process inUse = Process.Start(new ProcessStartInfo(ini, "120") { UseShellExecute = false }))
            {
                RunDorriRel("silent force");
                inUse.Kill();
            }
            // The log must name the failed file as "targetfile " followed by its full path.
            StringAssert.Contains("targetfile " + ini, File.ReadAllText(Path.Combine(_folder, "logs", "Update.log")));
        }

        [Test]
        public void ForcedUpdateReplacesAMainProgramWithoutAFileVersion()
        {
            // Text content carries no version resource; the test expects the file to be replaced
            // anyway.
            File.WriteAllText(Path.Combine(_folder, "brivinor.exe"), "no version");
            RunDorriRel("silent force");
            AssertAnnouncedVersionInstalled();
        }

        [Test]
        public void ForcedUpdateInstallsFilesAlreadyInUpdateFolderWithoutDownloading()
        {
            string cache = Path.Combine(_folder, "update");
            Directory.CreateDirectory(cache);
            // Files named name + version + ".tmp" in update/ stand for finished downloads, so
            // installing must need no GET requests.
            File.Copy(Path.Combine(Served, "brivinor.exe"), Path.Combine(cache, "brivinor.exe1.1.0.0.tmp"));
            File.Copy(Path.Combine(Served, "brivinor.ini.new"), Path.Combine(cache, "brivinor.ini.new1.1.0.0.tmp"));

            string output = RunDorriRel("silent force");

            AssertAnnouncedVersionInstalled();
            StringAssert.Contains("brivinor 1.1.0.0", output);
            CollectionAssert.IsEmpty(DownloadedFiles());
        }

        [Test]
        public void NothingToUpdateExitsWithoutDownloadingOrChangingFiles()
        {
            string installed = Path.Combine(_folder, "brivinor.exe");
            File.Copy(Path.Combine(Served, "brivinor.exe"), installed, true);
            byte[] before = File.ReadAllBytes(installed);

            // Empty arguments: neither silent nor force.
            RunDorriRel("");

            CollectionAssert.AreEqual(before, File.ReadAllBytes(installed));
            Assert.IsFalse(File.Exists(Path.Combine(_folder, "brivinor.ini")));
            CollectionAssert.IsEmpty(DownloadedFiles());
            // Exactly one fetch of info.xml: the check for updates itself.
            lock (_requests) Assert.AreEqual(1, _requests.FindAll(r => r.Contains("info.xml")).Count);
        }
    }
}
