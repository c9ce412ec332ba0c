/*
 * Read and write values by name under one store, each with a string shortcut overload.
 */
using Microsoft.Win32;

namespace RegistryManager
{
    public interface IRegistry
    {
        object ReadRegistryValue(string key, object value);
        string ReadRegistryValue(string key, string value);

        void WriteRegistryValue(string key, object value, RegistryValueKind kind);
        void WriteRegistryValue(string key, string value);
    }
}
