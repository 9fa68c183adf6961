/*
 * Reads and writes string values under the current user's SOFTWARE\DetectorThinClient registry
 * key. Failure is reported through a false result rather than an exception.
 */
using System;
using Microsoft.Win32;
using System.Security.AccessControl;

namespace DetectorThinClient {

    public class RegManager {
        private Program Owner;

        public RegManager(Program Obj) {
            this.Owner = Obj;
        }

        /// <summary>
        /// Returns true only for a non-empty value. A missing key or value produces a null that
        /// throws inside the try, so those cases also return false with entryValue set to "".
        /// isremote comes from the "Remote" value, and Convert.ToBoolean turns a missing value into
        /// false.
        /// </summary>
        public bool GetRegEntryS(string entryPath, ref string entryValue, ref bool isremote) {
            try {
                entryValue = "";

                RegistryKey currentUserKey = Microsoft.Win32.Registry.CurrentUser;
                RegistryKey miRegistros = currentUserKey.OpenSubKey(@"SOFTWARE\DetectorThinClient");
                RegistryKey mRemote = currentUserKey.OpenSubKey(@"SOFTWARE\DetectorThinClient");

                entryValue = (string)miRegistros.GetValue(entryPath);
                isremote = Convert.ToBoolean(mRemote.GetValue("Remote"));
                
                if (!entryValue.Equals("")) {
                    return true;
                } else {
                    return false;
                }
            } catch {
                entryValue = "";
                return false;
            }
        }

        /// <summary>
        /// Writes into an existing key only. OpenSubKey returns null when the key is absent,
        /// SetValue then throws, and the method returns false; MakeRegEntryS creates the key
        /// instead.
        /// </summary>
        public bool SetRegEntryS(string entryPath, string entryValue) {
            try {
                string user = Environment.UserDomainName + @"\" + Environment.UserName;

                RegistrySecurity regSec = new RegistrySecurity();

                RegistryKey regItem = Registry.CurrentUser.OpenSubKey(@"Software\DetectorThinClient",
                                                                RegistryKeyPermissionCheck.ReadWriteSubTree,
                                                                System.Security.AccessControl.RegistryRights.FullControl);
                regItem.SetValue(entryPath, entryValue);

                return true;
            } catch (Exception ex) {
               
                entryValue = "";
                return false;
            }
        }

        public bool MakeRegEntryS(string entryPath, string entryValue) {
            try {
                string user = Environment.UserDomainName + @"\" + Environment.UserName;

                RegistrySecurity regSec = new RegistrySecurity();

                // CreateSubKey opens the key if it exists and creates it otherwise, so this works
                // even before the key has ever been written.
                RegistryKey regItem = Registry.CurrentUser.CreateSubKey(@"Software\DetectorThinClient");
                regItem.SetValue(entryPath, entryValue);

                return true;
            } catch {
               
                entryValue = "";
                return false;
            }
        }
    }
}
