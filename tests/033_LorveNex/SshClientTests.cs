/*
 * Facts drive the SSH client driver through Host commands against an SSH server on localhost, with
 * port and login taken from environment variables or fixed defaults. EnsureSshd runs first in each
 * fact and starts the server only when nothing accepts a TCP connection on the port. One fact logs
 * in and reads the output of a shell command; the other uses a wrong password.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using SimplHost;
using Xunit;

namespace Tests.LorveNex
{
    /// <summary>033's SIMPL SSH client on the DotNetSshClient transport (SSH.NET) against a local sshd (start-sshd.sh).</summary>
    public class SshClientTests
    {
        /// <summary>
        /// Port stays text because it is pasted into host commands, and EnsureSshd parses it only
        /// for the probe.
        /// </summary>
        static readonly string Port = Environment.GetEnvironmentVariable("SSH_TEST_PORT") ?? "2222";
        static readonly string User = Environment.GetEnvironmentVariable("SSH_TEST_USER") ?? "simplssh";
        static readonly string Password = Environment.GetEnvironmentVariable("SSH_TEST_PASSWORD") ?? "simplssh-test";

        /// <summary>Starts the local sshd with the script beside this file when nothing listens on the port yet.</summary>
        static void EnsureSshd()
        {
            // A refused probe throws SocketException, which is swallowed so the code goes on to
            // start the server.
            try { using (new TcpClient("127.0.0.1", int.Parse(Port))) return; } catch (SocketException) { }
            var dir = AppContext.BaseDirectory;
            while (dir != null && !File.Exists(Path.Combine(dir, "tests", "033_LorveNex", "start-sshd.sh"))) dir = Path.GetDirectoryName(dir);
            Assert.NotNull(dir);
            using var p = Process.Start("bash", Path.Combine(dir, "tests", "033_LorveNex", "start-sshd.sh"));
            // Waits at most two minutes; if the script is still running then, reading ExitCode
            // throws.
            p.WaitForExit(120000);
            Assert.Equal(0, p.ExitCode);
        }

        static Host Create(string password)
        {
            var host = new Host(null);
            host.Execute("new s LorveNex.SimplSshClientDriver");
            host.Execute("s.IpAddress = 127.0.0.1");
            host.Execute($"s.Port = {Port}");
            host.Execute($"s.Username = {User}");
            host.Execute($"s.Password = {password}");
            return host;
        }

        [Fact]
        public void LogsInRunsACommandAndReadsItsOutput()
        {
            EnsureSshd();
            var host = Create(Password);
            host.Execute("s.Connect()");
            Assert.NotNull(host.WaitFor("s.StatusChanged: UShortEventArgs {Value=1}", 15000));
            Assert.NotNull(host.WaitFor("s.ConnectionChanged: UShortEventArgs {Value=1}"));
            // The command uses shell arithmetic, so sum=42 appears only in the shell's output and
            // never in the echoed command text.
            host.Execute("s.Send(\"echo sum=$((40+2))\\n\")");
            Assert.NotNull(host.WaitFor("sum=42", 10000));
            host.Execute("s.Disconnect()");
            Assert.NotNull(host.WaitFor("s.StatusChanged: UShortEventArgs {Value=3}"));
            Assert.NotNull(host.WaitFor("s.ConnectionChanged: UShortEventArgs {Value=0}"));
        }

        [Fact]
        public void AWrongPasswordFailsWithoutConnecting()
        {
            EnsureSshd();
            var host = Create("wrong-password");
            host.Execute("s.Connect()");
            // A wrong password is expected to end at status 3, the same value the first fact's
            // Disconnect gives, with no connection ever reported.
            Assert.NotNull(host.WaitFor("s.StatusChanged: UShortEventArgs {Value=3}", 15000));
            Assert.DoesNotContain("s.ConnectionChanged: UShortEventArgs {Value=1}", host.Lines);
        }
    }
}
