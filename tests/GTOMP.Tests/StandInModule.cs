using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace GTOMP.Tests
{
    // Starts the stand-in display module (stubs/gtmodule/start) on a free /dev/ttyUSB<n> (n >= 20)
    // with a temporary log file, and stops it on Dispose. Use it through IClassFixture<StandInModule>
    // or with `using (var module = new StandInModule("GT480X272C-C900")) { ... }`.
    // Mono's SerialPort opens the pseudo-terminal only when the test process runs with
    // stubs/gtmodule/ptyshim.so preloaded (the test project's build makes it and sets LD_PRELOAD).
    public sealed class StandInModule : IDisposable
    {
        static readonly object pick = new object();
        static int next = 20;

        readonly Process process;
        public string PortName { get; }
        public string LogFile { get; }

        public StandInModule() : this("GT800X480A-C903PA") { }

        internal StandInModule(string model)
        {
            string start = Path.Combine(RepoRoot, "stubs", "gtmodule", "start");
            LogFile = Path.GetTempFileName();
            lock (pick)
            {
                for (; next < 100; next++)
                {
                    string port = "/dev/ttyUSB" + next;
                    if (File.Exists(port)) continue;
                    var p = Process.Start(new ProcessStartInfo("bash", $"\"{start}\" {port} --model {model} --log \"{LogFile}\"")
                    {
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                    });
                    if (p.StandardOutput.ReadLine() == "ready " + port)
                    {
                        next++;
                        process = p;
                        PortName = port;
                        return;
                    }
                    p.WaitForExit();
                }
            }
            throw new InvalidOperationException("stand-in display module did not start");
        }

        static string RepoRoot
        {
            get
            {
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "stubs", "gtmodule", "start"))) dir = dir.Parent;
                return dir.FullName;
            }
        }

        // the lines the stand-in has logged so far: one per command ("cursorSet x=0 y=0 data=0") or unknown byte run
        public string[] Log
        {
            get
            {
                using (var s = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                using (var r = new StreamReader(s))
                    return r.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        // waits up to ms for a logged line that contains text
        public bool WaitForLog(string text, int ms = 5000)
        {
            var sw = Stopwatch.StartNew();
            while (!Log.Any(l => l.Contains(text)))
            {
                if (sw.ElapsedMilliseconds > ms) return false;
                Thread.Sleep(20);
            }
            return true;
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                Process.Start("kill", "-TERM " + process.Id).WaitForExit();
                if (!process.WaitForExit(3000)) process.Kill();
            }
            process.Dispose();
            File.Delete(LogFile);
        }
    }
}
