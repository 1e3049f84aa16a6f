// A small stand-in for the NuGet package SimpleExec, which is not served here: it runs the
// process with System.Diagnostics.Process and throws ExitCodeException on a non-zero exit.
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace SimpleExec
{
    public class ExitCodeException : Exception
    {
        public ExitCodeException(int exitCode) : base($"The process exited with code {exitCode}.") => ExitCode = exitCode;
        public int ExitCode { get; }
    }

    public static class Command
    {
        /// <summary>Waits on the calling thread, so nothing is posted back to a UI thread that waits here.</summary>
        public static void Run(string name, string args = "", string workingDirectory = "", bool noEcho = false, bool createNoWindow = false)
        {
            if (!noEcho) Console.Error.WriteLine($"{name} {args}");
            using var process = Process.Start(Info(name, args, workingDirectory, createNoWindow, false));
            process.WaitForExit();
            if (process.ExitCode != 0) throw new ExitCodeException(process.ExitCode);
        }

        public static async Task RunAsync(string name, string args = "", string workingDirectory = "", bool noEcho = false, bool createNoWindow = false)
        {
            if (!noEcho) Console.Error.WriteLine($"{name} {args}");
            await RunProcess(name, args, workingDirectory, createNoWindow, false);
        }

        public static Task<string> ReadAsync(string name, string args = "", string workingDirectory = "")
            => RunProcess(name, args, workingDirectory, true, true);

        private static async Task<string> RunProcess(string name, string args, string workingDirectory, bool createNoWindow, bool read)
        {
            using var process = new Process { StartInfo = Info(name, args, workingDirectory, createNoWindow, read), EnableRaisingEvents = true };
            var exited = new TaskCompletionSource<bool>();
            process.Exited += (_, _) => exited.TrySetResult(true);
            process.Start();
            var output = read ? process.StandardOutput.ReadToEndAsync() : Task.FromResult("");
            await exited.Task;
            process.WaitForExit();
            if (process.ExitCode != 0) throw new ExitCodeException(process.ExitCode);
            return await output;
        }

        private static ProcessStartInfo Info(string name, string args, string workingDirectory, bool createNoWindow, bool read) =>
            new ProcessStartInfo(name, args)
            {
                UseShellExecute = false,
                CreateNoWindow = createNoWindow,
                WorkingDirectory = workingDirectory,
                RedirectStandardOutput = read,
            };
    }
}
