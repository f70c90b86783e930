/*
 * Wraps Microsoft.Win32.RegistryKey. The public constructor maps a raw predefined-root handle
 * value to a managed root key, and OpenSubKey wraps each child key it opens.
 */
namespace BelmeLor.OpenNETCF
{
	/// <summary>
	/// A registry key; the work is handed on to Microsoft.Win32.
	/// </summary>
	public sealed class RegistryKey
	{
		private readonly Microsoft.Win32.RegistryKey key;

		public RegistryKey(uint hKey, string name, bool writable, bool isRoot)
		{
			// Any value that matches none of the three tested roots, HKEY_USERS included, falls
			// through to Registry.Users.
			key = hKey == NativeMethods.HKEY_LOCAL_MACHINE ? Microsoft.Win32.Registry.LocalMachine
				: hKey == NativeMethods.HKEY_CURRENT_USER ? Microsoft.Win32.Registry.CurrentUser
				: hKey == NativeMethods.HKEY_CLASSES_ROOT ? Microsoft.Win32.Registry.ClassesRoot
				: Microsoft.Win32.Registry.Users;
		}

		private RegistryKey(Microsoft.Win32.RegistryKey key)
		{
			this.key = key;
		}

		public RegistryKey OpenSubKey(string name)
		{
			Microsoft.Win32.RegistryKey sub = key.OpenSubKey(name);
			// A missing subkey gives null rather than a wrapper around null.
			return sub == null ? null : new RegistryKey(sub);
		}
	}

	internal static class NativeMethods
	{
		public const uint HKEY_CLASSES_ROOT = 0x80000000;
		public const uint HKEY_CURRENT_USER = 0x80000001;
		public const uint HKEY_LOCAL_MACHINE = 0x80000002;
		public const uint HKEY_USERS = 0x80000003;
	}
}
