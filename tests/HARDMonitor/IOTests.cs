/*
 * Tests the IO helpers. Crypter encrypts a password keyed by a computer name. ConfigFile reads a
 * settings file of "Name = value" lines, writes through its setters and gives defaults when the
 * file is missing. The loggers write records on their own thread, so each check polls the file
 * until the text shows up. WaitForText does that polling and is shared with the other test
 * classes, which use it on the single logger's file.
 */
using System;
using System.IO;
using System.Threading;
using HARDMonitor.IO;
using HARDMonitor.IO.Logger;
using Xunit;

namespace Tests.HARDMonitor
{
    public class IOTests
    {
        [Fact]
        public void PasswordsRoundTripOnlyWithTheComputersName()
        {
            string cipher = Crypter.Encrypt("s3cret", "PC1");

            Assert.NotEqual("s3cret", cipher);
            Assert.Equal("s3cret", Crypter.Decrypt(cipher, "PC1"));
            // Decrypting with another name either throws, which TryDecrypt turns into null, or
            // gives different text. Neither equals the password.
            Assert.NotEqual("s3cret", TryDecrypt(cipher, "PC2"));
        }

        private static string TryDecrypt(string cipher, string key)
        {
            try { return Crypter.Decrypt(cipher, key); }
            catch (Exception) { return null; }
        }

        [Fact]
        public void ConfigFileReadsAndRewritesEachSetting()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] {
                "Connection String = Server=.\\SQL;Initial Catalog=HARDMonitor;Trusted_Connection=True",
                "Log Interval = 30", "Rescan Interval = 5", "Keep Database Connection = False" });
            // Each line's value is what follows " = ", so the connection string keeps its own =
            // and ; characters.
            ConfigFile config = new ConfigFile(file);

            Assert.Equal("Server=.\\SQL;Initial Catalog=HARDMonitor;Trusted_Connection=True", config.ConnectionString);
            Assert.Equal(30, config.LogInterval);
            Assert.Equal(5, config.RescanInterval);
            Assert.False(config.KeepDatabaseConnection);

            // Each setter rewrites the file. It then holds the four lines in their order with the
            // new values, the flag written as True.
            config.ConnectionString = "Server=.\\OTHER";
            config.LogInterval = 10;
            config.RescanInterval = 2;
            config.KeepDatabaseConnection = true;

            Assert.Equal(new[] { "Connection String = Server=.\\OTHER", "Log Interval = 10", "Rescan Interval = 2", "Keep Database Connection = True" },
                File.ReadAllLines(file));
            File.Delete(file);
        }

        [Fact]
        public void ConfigFileGivesDefaultsWhenTheFileIsMissing()
        {
            // A name no file has, so every setting takes its default: no connection string,
            // interval 0 and keep-connection true.
            ConfigFile config = new ConfigFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt"));

            Assert.Null(config.ConnectionString);
            Assert.Equal(0, config.LogInterval);
            Assert.True(config.KeepDatabaseConnection);
        }

        [Fact]
        public void SingleLoggerWritesRecordsToErrlogOnItsThread()
        {
            string message = "record " + Guid.NewGuid();
            // The record is written on the logger's thread, so the file is polled rather than read
            // once.
            SingleLogger.singleLogger.Log("Tests", message, Logger.Name(Logger.Severity.Warning));

            Assert.True(WaitForText(SingleLogger.LogFileName, "Warning, ", message));
        }

        [Fact]
        public void EachLoggerWritesItsOwnRecordsAndClosingOneLeavesTheOther()
        {
            string firstFile = Path.GetTempFileName(), secondFile = Path.GetTempFileName();
            Logger first = new FileLogger(firstFile), second = new FileLogger(secondFile);
            string[] records = new string[20];
            for (int i = 0; i < records.Length; i++)
            {
                // The expected text keeps the line end. Without it, "first 1" would also be found
                // inside "first 10".
                records[i] = "first " + i + Environment.NewLine;
                first.Log("Tests", records[i].Trim(), Logger.Name(Logger.Severity.Information));
            }
            Assert.True(WaitForText(firstFile, records));

            // Closing the first logger doesn't stop the second, and none of the first logger's
            // records reach the second file.
            first.Close();
            second.Log("Tests", "second", Logger.Name(Logger.Severity.Information));
            Assert.True(WaitForText(secondFile, "second"));
            Assert.DoesNotContain("first", File.ReadAllText(secondFile));
            second.Close();
            File.Delete(firstFile);
            File.Delete(secondFile);
        }

        /// <summary>
        /// Polls up to 100 times at 100 ms, about ten seconds. It returns true as soon as the file
        /// holds every part, and a missing file counts as empty text.
        /// </summary>
        internal static bool WaitForText(string file, params string[] parts)
        {
            for (int i = 0; i < 100; i++)
            {
                // Opened sharing write access, so that an append at the same moment is not refused.
                string text = "";
                if (File.Exists(file))
                    using (StreamReader reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                        text = reader.ReadToEnd();
                if (Array.TrueForAll(parts, text.Contains))
                    return true;
                Thread.Sleep(100);
            }
            return false;
        }
    }
}
