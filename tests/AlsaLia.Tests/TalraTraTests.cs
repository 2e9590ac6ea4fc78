/*
 * These tests run a copy of the TalraTra program under mono as its own process, then check the
 * purchase URL it stores under one machine-wide registry key and the log it writes. The
 * constructor copies the assembly into a fresh temporary directory and removes the key, and
 * Dispose removes both again, so each test starts with no key. Run points the program's config
 * home into that directory and reads the log from there once the process exits. All tests share
 * the one key, so parallel test runs are turned off for the whole assembly.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlsaLia.Tests
{
    public class TalraTraTests : IDisposable
    {
        const string KeyPath = @"SOFTWARE\RalneRix Systems, Inc.\ActiveWords";
        const string Shop = "http://shop.example/cgi-bin/buynow.cgi?";
        readonly string dir = Path.Combine(Path.GetTempPath(), "talratra-" + Guid.NewGuid().ToString("N"));

        public TalraTraTests()
        {
            Directory.CreateDirectory(dir);
            File.Copy(System.Reflection.Assembly.Load("TalraTra").Location, Path.Combine(dir, "TalraTra.exe"));
            // Passing false makes the delete a no-op when the key is absent, so setup does not
            // fail on a clean machine.
            Registry.LocalMachine.DeleteSubKeyTree(KeyPath, false);
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(KeyPath, false);
            Directory.Delete(dir, true);
        }

        string Run(params string[] args)
        {
            // Arguments are joined with single spaces and not quoted, so an argument containing a
            // space would be split by the program. Only the executable path is quoted.
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "TalraTra.exe") + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                WorkingDirectory = Path.GetTempPath()
            };
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(dir, "appdata");
            using (var p = Process.Start(psi))
            {
                // The test waits for exit so the log is complete before it is read. ReadAllText
                // throws if the program wrote no log.
                p.WaitForExit();
            }
            return File.ReadAllText(Path.Combine(dir, "appdata", "RalneRixs 2.0", "talratra.log"));
        }

        static object StoredUrl()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(KeyPath))
            {
                // This returns null both when the key is missing and when the key has no
                // PurchaseURL value.
                return key == null ? null : key.GetValue("PurchaseURL");
            }
        }

        [Fact]
        public void RecordsPurchaseLinkWithLastProductIdWhenKeyIsAbsent()
        {
            // The switch is given twice with different casing, and the expected URL holds ABC123.
            // So the switch name matches regardless of case and the later value wins.
            string log = Run("/ProductID=first", "/PRODUCTID=ABC123");

            Assert.Equal(Shop + "ProductID=ABC123", StoredUrl());
            Assert.Contains("Purchase URL written", log);
            Assert.EndsWith("TalraTra completed.", log);
        }

        [Theory]
        [InlineData("P42", "PartnerID=P42&ProductID=X1")]
        [InlineData("00000", "ProductID=X1")]
        public void PartnerIdFileAddsPartnerUnlessItIsZeroes(string pid, string query)
        {
            // The pid file goes into the directory next to the copied executable. "P42" yields
            // "PartnerID=P42&" ahead of the product id, while "00000" leaves the partner out.
            File.WriteAllText(Path.Combine(dir, "awpe.pid"), pid);

            Run("/productid=X1");

            Assert.Equal(Shop + query, StoredUrl());
        }

        [Fact]
        public void ExistingValueIsKept()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(KeyPath))
            {
                key.SetValue("PurchaseURL", "kept");
            }

            string log = Run("/productid=X1");

            Assert.Equal("kept", StoredUrl());
            Assert.Contains("PurchaseURL text already exists.  Not updating", log);
        }

        [Fact]
        public void ExistingKeyWithoutValueGetsTheLink()
        {
            // This creates the key but no value. The program must still write the link without
            // logging an authorization failure.
            Registry.LocalMachine.CreateSubKey(KeyPath).Close();

            string log = Run("/productid=X1");

            Assert.Equal(Shop + "ProductID=X1", StoredUrl());
            Assert.DoesNotContain("Unauthorized", log);
        }

        [Fact]
        public void NoArgumentsIsLoggedAndLinkHasEmptyProductId()
        {
            string log = Run();

            // Even with no switches, the URL is written, with an empty ProductID.
            Assert.StartsWith("No arguments supplied", log);
            Assert.Equal(Shop + "ProductID=", StoredUrl());
        }
    }
}
