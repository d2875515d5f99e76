/*
 * Registers a file extension so the Windows shell opens it with the running assembly, either
 * machine-wide in HKEY_CLASSES_ROOT or per user in HKCU\Software\Classes. The extension key points
 * to a ProgID key, which names the default icon and the open command. Associate then deletes the
 * Explorer UserChoice keys that would otherwise override the new handler. After any change,
 * NotifyFileSystemAboutAssociationChange tells the shell to refresh. GetProperName reads the
 * mapping back, and RemoveAssociation deletes the per-user keys.
 */
using Microsoft.Win32;
using System;
using System.Security;
using System.Runtime.InteropServices;
using System.Reflection;

namespace StudentApplication.Class
{
    public class FileAssociate
    {
        /// <summary>
        /// Shell notification entry point; this class calls it only with an association-changed
        /// event and null item pointers.
        /// </summary>
        [DllImport("shell32.dll")]
        public static extern void SHChangeNotify(HChangeNotifyEventID wEventId, HChangeNotifyFlags uFlags, IntPtr dwItem1, IntPtr dwItem2);

        [Flags]
        public enum HChangeNotifyEventID
        {
            SHCNE_ASSOCCHANGED = 0x08000000
        }

        [Flags]
        public enum HChangeNotifyFlags
        {
            SHCNF_IDLIST = 0x0000
        }

        // default constructor
        public FileAssociate()
        {
        }

        // the method that sets
        public void Associate(
            string Extension,
            string ProperName,
            bool bAllUsers
            )
        {
            try
            {

                // add '.' if needed
                if (!Extension.StartsWith("."))
                    Extension = "." + Extension;

                // register the extension with the friendly name
                RegistryKey extKey = null;
                if (bAllUsers)
                {
                    // CreateSubKey opens an existing key or creates it. Writing under
                    // HKEY_CLASSES_ROOT normally needs administrative rights, otherwise it throws.
                    extKey = Registry.ClassesRoot.CreateSubKey(Extension);
                }
                else
                {
                    extKey = Registry.CurrentUser.CreateSubKey(
                       "Software\\Classes\\" + Extension);
                }

                // The empty name sets the key's default value, which links the extension to the
                // ProgID key created below.
                extKey.SetValue("", ProperName);
                extKey.SetValue("Content Type", "Application/" + ProperName);
                extKey.Close();

                // make sure the friendly name is registered on the machine
                RegistryKey roKey = null;
                if (bAllUsers)
                {
                    roKey = Registry.ClassesRoot.CreateSubKey(ProperName);
                }
                else
                {
                    roKey = Registry.CurrentUser.CreateSubKey(
                       "Software\\Classes\\" + ProperName);
                }
                roKey.SetValue("", ProperName);

                roKey.Close();

                // register our program be the default icon and the program to run
                string ourLoc = Assembly.GetExecutingAssembly().Location.ToString();

                RegistryKey defIcon = null;
                if (bAllUsers)
                {
                    defIcon = Registry.ClassesRoot.CreateSubKey(
                    ProperName + "\\DefaultIcon");
                }
                else
                {
                    defIcon = Registry.CurrentUser.CreateSubKey(
                     "Software\\Classes\\" +
                     ProperName + "\\DefaultIcon");
                }
                // ",0" selects the first icon resource in that file.
                defIcon.SetValue("", ourLoc + ",0");
                defIcon.Close();

                RegistryKey runApp = null;
                if (bAllUsers)
                {
                    runApp = Registry.ClassesRoot.CreateSubKey(
                    ProperName + "\\shell");
                }
                else
                {
                    runApp = Registry.CurrentUser.CreateSubKey(
                     "Software\\Classes\\" +
                     ProperName + "\\shell");
                }
                runApp = runApp.CreateSubKey("open");
                runApp = runApp.CreateSubKey("command");
                // Both paths are quoted so spaces survive; the shell substitutes %1 with the
                // opened file's path.
                runApp.SetValue("", "\"" + ourLoc + "\" \"%1\"");
                runApp.Close();


                // -------------------------------------------------------------
                // This part to remove userchoice the lame win xp security function
                // This only applies to Win32 on HCKU, HCR found elsewhere!
                // -------------------------------------------------------------

                // If all users need this, then we need to setup for these found
                // under "Users (HKU)". However user specific data is found under
                // the subkey "Users (HKU)\{*}_classes as a 1-1 replica of the specific user

                if (bAllUsers)
                {
                    // This is the key for all users including default .DEFAULT/Sid
                    foreach (string stSubKeyUser in Registry.Users.GetSubKeyNames())
                    {
                        try
                        {
                            // Each subkey of HKEY_USERS is a loaded user profile. A UserChoice key
                            // there takes precedence over the class registration, so it is removed
                            // for every user.
                            RegistryKey userRunApp = Registry.Users.OpenSubKey(stSubKeyUser, true);

                            userRunApp.DeleteSubKey(
                                "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\FileExts\\" +
                                Extension + "\\UserChoice", false);
                        }
                        catch { } // fails but just use the other setting below
                    }

                    // Current user fails here, hence .... must use "Users (HKU)"

                    // Make an additional attempt (in case of win XP)
                    Registry.LocalMachine.DeleteSubKey(
                        "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\FileExts\\" +
                        Extension + "\\UserChoice", false);


                }
                else
                {
                    // Passing false makes DeleteSubKey return quietly when the UserChoice key does
                    // not exist.
                    Registry.CurrentUser.DeleteSubKey(
                        "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\FileExts\\" +
                        Extension + "\\UserChoice", false);
                }
            }
            catch
            {
                // Every failure, whether a bad argument or denied access, reaches the caller as a
                // SecurityException without the original exception.
                throw new System.Security.SecurityException();
            }
        }

        // force an update of the internal file system
        public void NotifyFileSystemAboutAssociationChange()
        {
            // SHCNE_ASSOCCHANGED makes the shell reload icons and associations; SHCNF_IDLIST with
            // zero pointers passes no item.
            SHChangeNotify(
                  FileAssociate.HChangeNotifyEventID.SHCNE_ASSOCCHANGED,
                  FileAssociate.HChangeNotifyFlags.SHCNF_IDLIST,
                  IntPtr.Zero, IntPtr.Zero);
        }

        // remove the association
        public void RemoveAssociation(
            string Extension,
            string ProperName)
        {

            // Removes only the per-user keys, even for an association made with bAllUsers. The
            // one-argument DeleteSubKeyTree throws ArgumentException when a key is absent, so an
            // association that was never made fails here.
            Registry.CurrentUser.DeleteSubKeyTree(
                  "Software\\Classes\\" + Extension);
            Registry.CurrentUser.DeleteSubKeyTree(
                  "Software\\Classes\\" + ProperName);

            // notify the system
            NotifyFileSystemAboutAssociationChange();

        }

        // convert from extension to the ProperName
        public string GetProperName(
            string Extension
        )
        {
            string propName = null;

            // An empty extension returns null at once instead of looking up a bare ".".
            if (Extension.Length > 0)
            {
                if (!Extension.StartsWith("."))
                    Extension = "." + Extension;

                // HKEY_CLASSES_ROOT merges per-user and machine registrations, so either kind made
                // by Associate is found here.
                RegistryKey extKey = Registry.ClassesRoot.OpenSubKey(
                      Extension);
                if (extKey != null)
                {
                    object defValue = extKey.GetValue("");
                    if (defValue != null)
                        propName = defValue.ToString();
                    extKey.Close();
                }
            }

            return propName;
        }
    }
}
