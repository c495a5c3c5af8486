using System;
using System.Diagnostics;
using System.IO;

namespace NorraTro.Peace.Tests
{
    /// <summary>Runs the device program as a person would: its own process, commands on standard input.</summary>
    static class Phone
    {
        public static string Run(string data, string commands, string time = null)
        {
            var dll = typeof(Device.Program).Assembly.Location;
            var psi = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            psi.ArgumentList.Add(dll);
            psi.ArgumentList.Add("--data");
            psi.ArgumentList.Add(data);
            if (time != null) { psi.ArgumentList.Add("--time"); psi.ArgumentList.Add(time); }
            using var p = Process.Start(psi);
            p.StandardInput.Write(commands + "\nquit\n");
            p.StandardInput.Close();
            var stderr = p.StandardError.ReadToEndAsync();
            var output = p.StandardOutput.ReadToEnd();
            if (!p.WaitForExit(120_000)) { p.Kill(true); throw new TimeoutException(output); }
            return output + stderr.Result;
        }
    }
}
