/*
 * Reads, writes and deletes registry string values through advapi32 calls on raw uint handles, and
 * searches the HKEY_LOCAL_MACHINE Uninstall key for an entry holding a given value. Each public
 * method gets a handle from OpenKey or CreateKey. Both of those try the 32-bit and the 64-bit
 * registry view and keep the 32-bit handle when both succeed. The private handle-based helpers
 * then do the actual reads and writes. Handles are closed in finally blocks, and failures come
 * back as empty strings, false or plain returns that are logged or shown in a message box instead
 * of thrown.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Melretro.SQLtoolbox.DesktopClient.Dialogs;
using TracerX;

namespace Melretro.SQLtoolbox.DesktopClient.Helper
{
    public static class RegistryHelper
    {
        static readonly Logger Log = Logger.GetLogger("RegistryHelper");

        /// <summary>
        /// Predefined root handles; the value is cast to uint and passed directly as hKey to
        /// RegOpenKeyEx and RegCreateKeyEx.
        /// </summary>
        public enum RegRoot : uint
        {
            HKEY_CLASSES_ROOT = 0x80000000,
            HKEY_CURRENT_USER = 0x80000001,
            HKEY_LOCAL_MACHINE = 0x80000002,
            HKEY_USERS = 0x80000003
        }

        [Flags]
        private enum RegOption : uint
        {
            NonVolatile = 0x00000000,
            Volatile = 0x00000001,
            CreateLink = 0x00000002,
            BackupRestore = 0x00000004,
            OpenLink = 0x00000008,
        }

        private enum RegResult : uint
        {
            CreatedNewKey = 0x00000001,
            OpenedExistingKey = 0x00000002
        }

        /// <summary>
        /// WOW64_32Key and WOW64_64Key choose which registry view a call opens; OpenKey and
        /// CreateKey OR one of them with Read, Write or AllAccess.
        /// </summary>
        [Flags]
        private enum RegSAM : uint
        {
            QueryValue = 0x00000001,
            SetValue = 0x00000002,
            CreateSubKey = 0x00000004,
            EnumerateSubKeys = 0x00000008,
            Notify = 0x00000010,
            CreateLink = 0x00000020,
            WOW64_32Key = 0x00000200,
            WOW64_64Key = 0x00000100,
            WOW64_Res = 0x00000300,
            Read = 0x00020019,
            Write = 0x00020006,
            Execute = 0x00020019,
            AllAccess = 0x000f003f,
        }

        private enum RegType : int
        {
            REG_SZ = 1,
            REG_DWORD = 4,
        }

        /// <summary>
        /// No CharSet is set, so string parameters are marshalled as ANSI, matching the
        /// Encoding.Default used by the value helpers below.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern int RegCreateKeyEx(uint hKey, string lpSubKey, uint Reserved, string lpClass, RegOption dwOptions, RegSAM samDesired, uint lpSecurityAttributes, ref uint phkResult, ref uint lpdwDisposition);
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern int RegOpenKeyEx(uint hKey, string lpSubKey, uint ulOptions, RegSAM samDesired, ref uint phkResult);
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern int RegCloseKey(uint hKey);
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern int RegDeleteKeyEx(uint hKey, string lpSubKey, RegSAM samDesired, uint Reserved);
        [DllImport("advapi32.dll")]
        static extern int RegDeleteValue(uint hKey, string lpValueName);
        [DllImport("advapi32.dll", SetLastError = true)]
        unsafe static extern int RegQueryValueEx(uint hKey, string lpValueName, uint lpReserved, out uint lpType, byte* lpData, ref uint lpcbData);
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern int RegSetValueEx(uint hKey, string lpValueName, int Reserved, int dwType, byte[] lpData, int cbData);
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern int RegEnumKeyEx(uint hkey, uint index, StringBuilder lpName, ref uint lpcbName, IntPtr reserved, IntPtr lpClass, IntPtr lpcbClass, out long lpftLastWriteTime);
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern int RegQueryInfoKey(uint hkey, byte[] lpClass, IntPtr lpcbClass, IntPtr lpReserved, out uint lpcSubKeys, out uint lpcbMaxSubKeyLen, IntPtr lpcbMaxClassLen, out uint lpcValues, IntPtr lpcbMaxValueNameLen, IntPtr lpcbMaxValueLen, IntPtr lpcbSecurityDescriptor, IntPtr lpftLastWriteTime);

        /// <summary>
        /// Returns true when any subkey of the Uninstall key has a string value called name that
        /// equals value under culture-sensitive CompareTo. The parent is opened read-only, subkeys
        /// that cannot be opened are skipped, and any exception is logged and reported as false.
        /// </summary>
        public static bool ExistsInUninstallHive(string name, string value)
        {
            string path = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
            uint key = 0;
            try
            {
                if (!OpenKey(RegistryHelper.RegRoot.HKEY_LOCAL_MACHINE, path, true, out key))
                {
                    return false;
                }

                string[] subKeyNames = GetSubKeyNames(key);
                uint subKey;
                string sValue;
                foreach (string subKeyName in subKeyNames)
                {
                    subKey = 0;
                    sValue = string.Empty;
                    try
                    {
                        if (!OpenKey(RegistryHelper.RegRoot.HKEY_LOCAL_MACHINE,
                            String.Format(@"{0}\{1}", path, subKeyName), true, out subKey))
                        {
                            continue;
                        }

                        sValue = GetStringValue(subKey, name);
                    }
                    finally
                    {
                        if (subKey != 0)
                        {
                            RegCloseKey(subKey);
                        }
                    }

                    // A missing value, or one that is not REG_SZ, reads as an empty string, so an
                    // empty value argument matches such subkeys.
                    if (sValue.CompareTo(value) == 0)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Log.Error(String.Format("An error occurred when attempting to check for existence of {0}={1} in registry.", name, value), ex);
                return false;
            }
            finally
            {
                if (key != 0)
                {
                    RegCloseKey(key);
                }
            }
        }

        /// <summary>
        /// Opens the key read-only and returns its string value. It returns an empty string when
        /// the key cannot be opened or the value is missing or not REG_SZ, and also after an
        /// exception, which is shown in an error box over the main form.
        /// </summary>
        public static string GetStringValue(RegistryHelper.RegRoot root, string path, string name)
        {
            uint key = 0;
            try
            {
                if (!OpenKey(root, path, true, out key))
                {
                    return String.Empty;
                }

                string value = GetStringValue(key, name);
                RegCloseKey(key);
                // Zeroed after closing so the finally block does not close the same handle a
                // second time.
                key = 0;

                return value;
            }
            catch (Exception e)
            {
                ApplicationMessageBox.ShowError(SQLtoolboxApplication.Instance.MainForm, String.Format("Failed to obtain registry key {0} at {1}", path, name), e);
                return String.Empty;
            }
            finally
            {
                if (key != 0)
                {
                    RegCloseKey(key);
                }
            }
        }

        /// <summary>
        /// Opens or creates the key through CreateKey and writes value as REG_SZ. A key that cannot
        /// be created is only logged at debug level, while an exception shows an error box.
        /// </summary>
        public static void SetStringValue(RegistryHelper.RegRoot root, string path, string name, string value)
        {
            uint key = 0;
            try
            {
                if (!CreateKey(root, path, out key))
                {
                    Log.Debug(String.Format("Failed to create key {0}{1}", path, name));
                    return;
                }

                SetStringValue(key, name, value);
                RegCloseKey(key);
                key = 0;
            }
            catch (Exception e)
            {
                ApplicationMessageBox.ShowError(SQLtoolboxApplication.Instance.MainForm, String.Format("Failed to set registry key {0} at {1} to {2}", path, name, value), e);
            }
            finally
            {
                if (key != 0)
                {
                    RegCloseKey(key);
                }
            }
        }

        /// <summary>
        /// Opens the key with full access and deletes the named value. It then closes the handle,
        /// opens the path again and deletes the value once more; that second handle is closed in
        /// finally.
        /// </summary>
        public static void DeleteValue(RegistryHelper.RegRoot root, string path, string name)
        {
            uint key = 0;
            try
            {
                if (!OpenKey(root, path, out key))
                {
                  return;
                }

                RegDeleteValue(key, name);
                RegCloseKey(key);

                // OpenKey sets key to 0 on entry, so if this reopen fails, finally does not close
                // the first, already closed handle again.
                if (OpenKey(root, path, out key))
                {
                    RegDeleteValue(key, name);
                }
            }
            catch (Exception e)
            {
                Log.DebugFormat(String.Format("Failed to delete key {0} {1}", path, name), e);
            }
            finally
            {
                if (key != 0)
                {
                    RegCloseKey(key);
                }
            }
        }

        /// <summary>
        /// Opens with AllAccess because isReadOnly is false; DeleteValue and CreateKey use this
        /// form.
        /// </summary>
        private static bool OpenKey(RegistryHelper.RegRoot root, string path, out uint key)
        {
            key = 0;
            return OpenKey(root, path, false, out key);
        }

        /// <summary>
        /// Opens the path in both views and returns one handle. If the 32-bit view opens, it wins
        /// and any 64-bit handle is closed; otherwise the 64-bit handle is used. For example, a key
        /// present only in the 64-bit view fails the first call and succeeds the second, so key64
        /// is returned. False means neither view opened, and key stays 0.
        /// </summary>
        private static bool OpenKey(RegistryHelper.RegRoot root, string path, bool isReadOnly, out uint key)
        {
            key = 0;

            uint key32 = 0;
            uint key64 = 0;

            RegSAM sam = isReadOnly ? RegSAM.Read : RegSAM.AllAccess;
            RegSAM regsam32 = RegSAM.WOW64_32Key | sam;

            // On OS version 5.0 the WOW64 flag is left out, so the first request uses the plain
            // access mask.
            if (Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 0)
            {
                regsam32 = sam;
            }

            int result32 = RegOpenKeyEx((uint)root, path, 0, regsam32, ref key32);
            int result64 = RegOpenKeyEx((uint)root, path, 0, RegSAM.WOW64_64Key | sam, ref key64);

            if (result32 == 0)
            {
                key = key32;
                if (key64 != 0)
                {
                    RegCloseKey(key64);
                }
                return true;
            }
            else
            {
                if (result64 == 0)
                {
                    key = key64;
                    if (key32 != 0)
                    {
                        RegCloseKey(key32);
                    }
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Tries to open an existing key with full access first. Only when that fails does it
        /// create the path in both views with Read and Write access, again preferring the 32-bit
        /// handle. The disposition written by both calls is not read.
        /// </summary>
        private static bool CreateKey(RegistryHelper.RegRoot root, string path, out uint key)
        {
            key = 0;
            if (OpenKey(root, path, out key))
            {
                return true;
            }

            uint key32 = 0;
            uint key64 = 0;
            uint disposition = 0;

            int result32 = RegCreateKeyEx((uint)root, path, 0, string.Empty, RegOption.NonVolatile, RegSAM.WOW64_32Key | RegSAM.Read | RegSAM.Write, 0, ref key32, ref disposition);
            int result64 = RegCreateKeyEx((uint)root, path, 0, string.Empty, RegOption.NonVolatile, RegSAM.WOW64_64Key | RegSAM.Read | RegSAM.Write, 0, ref key64, ref disposition);

            if (result32 == 0)
            {
                key = key32;
                if (key64 != 0)
                {
                    RegCloseKey(key64);
                }
                return true;
            }
            else
            {
                if (result64 == 0)
                {
                    key = key64;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The first query passes a null buffer and only reports the type and byte size; the second
        /// fills a buffer of that size. For example, a stored "abc" reports size 4, and the decoded
        /// "abc\0" is trimmed to "abc".
        /// </summary>
        private static unsafe string GetStringValue(uint key, string name)
        {
            uint size = 0;
            uint type;

            // find out size of data
            int result = RegQueryValueEx(key, name, 0, out type, null, ref size);

            // return if type is not SZ or call not succeeded or no data
            if (result != 0 || type != (uint)RegType.REG_SZ || size == 0)
            {
                return String.Empty;
            }

            // get data with allocated buffer
            byte[] bytes = new byte[size];
            // bytes cannot be empty here, because size 0 has already returned, so pinning element
            // 0 is valid.
            fixed (byte* p = &bytes[0])
            {
                result = RegQueryValueEx(key, name, 0, out type, p, ref size);
            }

            // convert bytes to chars; the size counts the terminating null
            return Encoding.Default.GetString(bytes, 0, (int)size).TrimEnd('\0');
        }

        /// <summary>
        /// A terminator is appended before encoding so the stored byte count includes it; "abc" is
        /// written as 4 bytes.
        /// </summary>
        private static void SetStringValue(uint key, string name, string value)
        {
            byte[] data = Encoding.Default.GetBytes(value + "\0");
            RegSetValueEx(key, name, 0, (int)RegType.REG_SZ, data, data.Length);
        }

        /// <summary>
        /// Each name buffer is sized from the longest subkey name reported by RegQueryInfoKey, plus
        /// one for the terminator, and indexes run from 0 to the subkey count minus 1. Enumeration
        /// stops at the first nonzero result and returns the names gathered so far.
        /// </summary>
        private static string[] GetSubKeyNames(uint key)
        {
            uint subKeys, subKeyMaxLen, values;
            uint nameLength = 0;
            long lastWriteTime;

            var subKeyNames = new List<string>();

            RegQueryInfoKey(key, null, IntPtr.Zero, IntPtr.Zero, out subKeys, out subKeyMaxLen, IntPtr.Zero, out values, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);

            for (uint i = 0; i < subKeys; i++)
            {
                // Filled with nulls so that Length equals the capacity passed in nameLength.
                var sb = new StringBuilder(new string('\0', (int)subKeyMaxLen + 1));
                // nameLength is in/out: buffer capacity going in, name length coming out. It
                // must be reset on every iteration.
                nameLength = (uint)sb.Length;
                int result = RegEnumKeyEx(key, i, sb, ref nameLength, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, out lastWriteTime);
                if (result != 0)
                {
                    break;
                }
                subKeyNames.Add(sb.ToString());
            }

            return subKeyNames.ToArray();
        }
    }
}
