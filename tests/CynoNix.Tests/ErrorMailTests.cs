/*
 * Runs a local SMTP server process with a freshly made self-signed certificate, so that the game's
 * error and demo-result mails can be caught and read in tests. SmtpStandIn is built once for the
 * test class as a class fixture: it makes the key and certificate, trusts the certificate in the
 * current user's root store, picks a free loopback port, starts aiosmtpd there and waits until it
 * accepts connections; its Dispose stops the process, removes the trust and deletes the temp
 * folder. Each ErrorMailTests instance clears the captured output, points EmailManager at the
 * server through environment variables and initializes it. Its Dispose resets demoState and those
 * variables. The tests then trigger mails and poll WaitFor for text in the server's output.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using CynoNix;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CynoNix.Tests
{
    /// <summary>
    /// The SMTP stand-in: Debian's aiosmtpd on loopback with STARTTLS, its self-signed certificate
    /// trusted for this user (the CurrentUser Root store, which .NET trusts on Linux) while it runs.
    /// </summary>
    public class SmtpStandIn : IDisposable
    {
        /// <summary>
        /// Holds cert.pem and key.pem and is the server's working directory, so the relative file
        /// names in its arguments resolve; Dispose deletes it.
        /// </summary>
        readonly string dir = Directory.CreateTempSubdirectory("cynonix-smtp").FullName;
        /// <summary>
        /// Kept so that Dispose removes from the root store the same certificate the constructor
        /// added.
        /// </summary>
        readonly X509Certificate2 trusted;
        readonly Process server;
        /// <summary>
        /// Server output lines, appended on a reader thread and read by WaitFor and Clear, so every
        /// access locks on it.
        /// </summary>
        readonly StringBuilder received = new StringBuilder();
        public readonly int Port;

        public SmtpStandIn()
        {
            using (RSA key = RSA.Create(2048))
            {
                CertificateRequest request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
                names.AddDnsName("localhost");
                names.AddIpAddress(IPAddress.Loopback);
                request.CertificateExtensions.Add(names.Build());
                // Marks the certificate as a CA, so a self-signed one can serve as its own trust
                // anchor in the root store.
                request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
                X509SubjectKeyIdentifierExtension keyId = new X509SubjectKeyIdentifierExtension(request.PublicKey, false);
                request.CertificateExtensions.Add(keyId);
                // The authority key identifier equals the subject key identifier, which names the
                // certificate as its own issuer.
                request.CertificateExtensions.Add(X509AuthorityKeyIdentifierExtension.CreateFromSubjectKeyIdentifier(keyId));
                // Valid from a day ago to a day ahead, so small clock differences can't make it
                // not yet valid.
                using (X509Certificate2 cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1)))
                {
                    File.WriteAllText(Path.Combine(dir, "cert.pem"), cert.ExportCertificatePem());
                    File.WriteAllText(Path.Combine(dir, "key.pem"), key.ExportPkcs8PrivateKeyPem());
                    // Loaded from the raw bytes, it holds only the public certificate and outlives
                    // the disposed cert.
                    trusted = X509CertificateLoader.LoadCertificate(cert.RawData);
                }
            }
            using (X509Store store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Add(trusted);
            }

            // Port 0 lets the system choose a free port. The listener stops at once so that
            // aiosmtpd can bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // Python's -u leaves output unbuffered, so each received line reaches
            // OutputDataReceived without delay.
            ProcessStartInfo start = new ProcessStartInfo("/usr/bin/python3", "-u -m aiosmtpd -n -l 127.0.0.1:" + Port + " --tlscert cert.pem --tlskey key.pem")
            {
                WorkingDirectory = dir,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            server = Process.Start(start);
            server.OutputDataReceived += (s, e) => { lock (received) received.AppendLine(e.Data); };
            server.BeginOutputReadLine();
            // Error output is drained but not kept, so its pipe can't fill up and stall the
            // server.
            server.BeginErrorReadLine();
            // Up to 100 connection attempts 100 ms apart, about ten seconds in all; after that the
            // constructor returns without error.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", Port))
                        break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>Every message received so far, quoted-printable decoded; waits up to the given seconds for one holding the text.</summary>
        public string WaitFor(string text, int seconds = 10)
        {
            string all = "";
            // seconds * 10 passes of 100 ms each, ending early once the text appears; either way
            // the whole output is returned, so a caller can also assert absence.
            for (int i = 0; i < seconds * 10 && !all.Contains(text); i++)
            {
                Thread.Sleep(100);
                lock (received)
                    all = received.ToString();
                // Quoted-printable decoding: soft line breaks ("=" at a line end) are removed
                // first, then each "=XX" hex pair becomes its character, e.g. "=3D" becomes "=".
                all = Regex.Replace(Regex.Replace(all, "=\r?\n", ""), "=([0-9A-F]{2})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
            }
            return all;
        }

        public void Clear()
        {
            lock (received)
                received.Clear();
        }

        public void Dispose()
        {
            // Waits for the exit so the process no longer uses the folder when it is deleted.
            server.Kill();
            server.WaitForExit();
            using (X509Store store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Remove(trusted);
            }
            Directory.Delete(dir, true);
        }
    }

    /// <summary>
    /// The crash log and the demo build's report mail. A demo build is stood for by setting
    /// demoState and running EmailManager.Intialize, as Game1.LoadContent does when built with
    /// -p:DemoState=DEMO; the mail goes to the stand-in through CYNONIX_SMTP_HOST/PORT.
    /// </summary>
    [Collection("Game")]
    public class ErrorMailTests : IClassFixture<SmtpStandIn>, IDisposable
    {
        readonly GameFixture f;
        readonly SmtpStandIn smtp;

        public ErrorMailTests(GameFixture fixture, SmtpStandIn standIn)
        {
            f = fixture;
            smtp = standIn;
            f.ToMainMenu();
            smtp.Clear();
            // "localhost" matches the DNS name in the certificate.
            Environment.SetEnvironmentVariable("CYNONIX_SMTP_HOST", "localhost");
            Environment.SetEnvironmentVariable("CYNONIX_SMTP_PORT", smtp.Port.ToString());
            EmailManager.Intialize();
        }

        public void Dispose()
        {
            // Reset after every test, because the one shared game would otherwise keep mailing in
            // later tests.
            f.Game.demoState = Game1.DemoState.none;
            Environment.SetEnvironmentVariable("CYNONIX_SMTP_HOST", null);
            Environment.SetEnvironmentVariable("CYNONIX_SMTP_PORT", null);
        }

        static Exception Thrown()
        {
            try
            {
                // Thrown and caught so the exception carries a stack trace naming Thrown, which
                // the mail is checked for.
                throw new InvalidOperationException("crash for the error log");
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        [Fact]
        public void WriteErrorLogWritesTheExceptionAndMailsItOnlyInADemo()
        {
            Exception ex = Thrown();
            string log = Path.Combine(Path.GetTempPath(), "ERROR_LOG_" + Guid.NewGuid() + ".txt");
            try
            {
                f.Game.WriteErrorLog(log, ex);
                Assert.Contains(ex.ToString(), File.ReadAllText(log));
                // A short wait: outside a demo no mail is expected, so this wait simply runs out.
                Assert.DoesNotContain("Demo ERROR!", smtp.WaitFor("Demo ERROR!", 2));

                f.Game.demoState = Game1.DemoState.DEMO;
                f.Game.WriteErrorLog(log, ex);
                string mail = smtp.WaitFor("Subject: SDD CH1 Demo ERROR!");
                Assert.Contains("Subject: SDD CH1 Demo ERROR!", mail);
                Assert.Contains("InvalidOperationException: crash for the error log", mail);
                Assert.Contains(nameof(Thrown), mail);
            }
            finally
            {
                File.Delete(log);
            }
        }

        /// <summary>Two reports started together share the one client, and both arrive.</summary>
        [Fact]
        public void TwoErrorMailsStartedTogetherBothArrive()
        {
            // Both sends are started before either is joined, so they overlap.
            Thread first = EmailManager.StartSendErrorMail("first report");
            Thread second = EmailManager.StartSendErrorMail("second report");
            first.Join();
            second.Join();
            string mail = smtp.WaitFor("second report");
            Assert.Contains("first report", mail);
            Assert.Contains("second report", mail);
        }

        /// <summary>Quitting to the desktop from play ends a demo run, which mails the player's stats.</summary>
        [Fact]
        public void QuittingADemoRunMailsThePlayersStats()
        {
            f.Game.demoState = Game1.DemoState.DEMO;
            Start.Playing(f);
            Player player = f.Game.Player;
            player.LearnedSkills.Add(SkillManager.AllSkills["Discuss Differences"]);

            // The last Enter, passed to Start.Quits, is the press expected to quit the game.
            f.Press(Keys.Escape);
            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            Assert.True(Start.Quits(f.Game, () => f.Press(Keys.Enter)));

            string mail = smtp.WaitFor("Time Played: ");
            Assert.Contains("Subject: SDD CH1 Demo Results (ID: ", mail);
            // The "\n" ends the match at the line end, so level 1 can't match "Level: 10".
            Assert.Contains("Level: " + player.Level + "\n", mail);
            Assert.Contains("Discuss Differences / Rank: ", mail);
            Assert.Contains("Current Quests--------", mail);
            Assert.Contains("Time Played: ", mail);
        }
    }
}
