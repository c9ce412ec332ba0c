/*
 * Stores named values under one fixed HKEY_LOCAL_MACHINE subkey. Each call opens and disposes its
 * own keys, so no handle is shared between calls; only completed writes are logged.
 */
using LogManager;
using Microsoft.Win32;

namespace RegistryManager
{
    internal class Registry : IRegistry
    {
        /// <summary>
        /// Every read and write uses this one subkey, so a key name never carries a path.
        /// </summary>
        private const string RegistryVersionControlPath = @"SOFTWARE\WOW6432Node\PelnoLorPluginVersionControl";

        private readonly ILogger Logger;

        public Registry()
        {
            Logger = LogDIController.GetLogger(nameof(Registry));
        }

        public string ReadRegistryValue(string key, string value)
        {
            // Returns null instead of throwing when the stored value is not a string, such as a
            // DWORD written through the object overload.
            return ReadRegistryValue(key, value as object) as string;
        }

        /// <summary>
        /// Opens the key read-only, so a read needs no administrator rights; a missing key or
        /// value gives the caller's value as the default.
        /// </summary>
        public object ReadRegistryValue(string key, object value)
        {
            object result = null;

            using (RegistryKey localMachine = Microsoft.Win32.Registry.LocalMachine)
            {
                using (RegistryKey registryKey = localMachine.OpenSubKey(RegistryVersionControlPath))
                {
                    // Example: with value "1.0" and no "Version" entry the result is "1.0"; a
                    // missing subkey gives null from OpenSubKey, and the ?? returns the default.
                    result = registryKey?.GetValue(key, value) ?? value;
                    registryKey?.Flush();
                }

                localMachine.Flush();
            }

            return result;
        }

        public void WriteRegistryValue(string key, string value)
        {
            WriteRegistryValue(key, value, RegistryValueKind.String);
        }

        public void WriteRegistryValue(string key, object value, RegistryValueKind kind)
        {
            using (RegistryKey localMachine = Microsoft.Win32.Registry.LocalMachine)
            {
                // CreateSubKey opens the subkey writable and creates it if absent, so unlike a
                // read this needs write access to HKEY_LOCAL_MACHINE.
                using (RegistryKey registryKey = localMachine.CreateSubKey(RegistryVersionControlPath))
                {
                    registryKey.SetValue(key, value, kind);
                    registryKey.Flush();
                }

                localMachine.Flush();
            }

            Logger.Info($"Call {nameof(WriteRegistryValue)} with {nameof(kind)}:{kind} {nameof(key)}:{key} {nameof(value)}:{value}");
        }
    }
}
