/*
 * Builds a purchase URL from a /productid= argument and an optional partner ID read from a file
 * beside the executable, then stores it as the PurchaseURL value under a key in
 * HKEY_LOCAL_MACHINE, but only when that value does not exist yet. Each step's outcome is appended
 * as text to a log file under the user's application data folder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security;
using Microsoft.Win32;

namespace TalraTra {

    internal class Program {
        private const string RalneRixsRegistryPath = @"SOFTWARE\RalneRix Systems, Inc.\ActiveWords";
        private static void Main(string[] args) {
            string pathToSaveLog = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"RalneRixs 2.0");
            string pathToLog = Path.Combine(pathToSaveLog, @"talratra.log");
            // The partner file is looked up in the directory of the running assembly, not in the
            // working directory.
            string pathToPid = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"awpe.pid");

            try {
                if (!Directory.Exists(pathToSaveLog)) {
                    Directory.CreateDirectory(pathToSaveLog);
                }

                // Missing arguments are only logged; the run continues with an empty product ID.
                if (args.Length == 0) {
                    File.AppendAllText(pathToLog, "No arguments supplied");
                }

                string productId = string.Empty;
                string partnerId = string.Empty;

                foreach (string arg in args) {
                    // Matching ignores case, and if several arguments match, the last one wins;
                    // for example "/PRODUCTID= 42 " gives "42".
                    if (arg.StartsWith("/productid=", StringComparison.CurrentCultureIgnoreCase)) {
                        productId = arg.Substring("/productid=".Length).Trim();
                    }
                }

                if (File.Exists(pathToPid)) {
                    // The file contents are used exactly as read, without trimming.
                    partnerId = File.ReadAllText(pathToPid);
                }

                string purchaseUrl;

                // An empty or missing partner file, or the value "00000", selects the URL without
                // a PartnerID parameter.
                if (string.IsNullOrEmpty(partnerId) || partnerId == "00000") {
                    purchaseUrl = string.Format("http://shop.example/cgi-bin/buynow.cgi?ProductID={0}", productId);
                } else {
                    purchaseUrl = string.Format("http://shop.example/cgi-bin/buynow.cgi?PartnerID={0}&ProductID={1}", partnerId, productId);
                }

                RegistryKey aw;

                try {
                    // The key is opened writable so the value can be set later; a null result
                    // means the key is absent and is handled below.
                    aw = Registry.LocalMachine.OpenSubKey(RalneRixsRegistryPath, true);
                } catch (SecurityException) {
                    File.AppendAllText(pathToLog, "No permission to RalneRix registry key");
                    return;
                }

                using (aw) {
                    if (aw == null) {
                        try {
                            aw = Registry.LocalMachine.CreateSubKey(RalneRixsRegistryPath);
                        } catch (SecurityException) {
                            File.AppendAllText(pathToLog, "No permission to create RalneRixs registryKey");
                            return;
                        }
                    }

                    // The default "NeedToCreate" comes back when PurchaseURL is missing, which is
                    // how absence is detected, so an existing value is never overwritten.
                    var currentValue = aw.GetValue("PurchaseURL", "NeedToCreate");

                    if ((string)currentValue == "NeedToCreate") {
                        try {
                            aw.SetValue("PurchaseURL", purchaseUrl, RegistryValueKind.String);
                            File.AppendAllText(pathToLog, "Purchase URL written");
                        } catch (UnauthorizedAccessException) {
                            File.AppendAllText(pathToLog, "Unauthorized to write to registrykey");
                            return;
                        } catch (SecurityException) {
                            File.AppendAllText(pathToLog, "No permission to write to registrykey");
                            return;
                        }

                    } else {
                        File.AppendAllText(pathToLog, "PurchaseURL text already exists.  Not updating");
                    }
                }

            } catch (Exception ex) {
                // WriteAllText replaces the whole log with the exception text, unlike the appends
                // elsewhere.
                File.WriteAllText(pathToLog, "Error occurred:" + ex);
            }

            // Reached after normal completion and after the catch, but not after any of the early
            // returns.
            File.AppendAllText(pathToLog, "TalraTra completed.");
        }
    }

}
