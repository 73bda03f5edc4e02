using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// The engine is one world per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Run
    {
        /// <summary>The example as a process, the commands on its standard input; what it printed.</summary>
        public static string Example(string args, string commands)
        {
            var start = new ProcessStartInfo("dotnet", "exec " + Path.Combine(AppContext.BaseDirectory, "example.dll") + " " + args)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            using (Process p = Process.Start(start))
            {
                p.StandardInput.Write(commands);
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(120000));
                return output;
            }
        }
    }
}

namespace Tests
{
    /// <summary>What the engine, the scripts and the server stand-in print while it is open.</summary>
    sealed class Output : System.IDisposable
    {
        readonly TextWriter before = System.Console.Out;
        readonly StringWriter text = new StringWriter();

        public Output() { System.Console.SetOut(TextWriter.Synchronized(text)); }

        public string Text { get { return text.ToString(); } }

        public void Dispose() { System.Console.SetOut(before); }
    }
}
