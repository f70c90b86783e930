/*
 * Exposes four registry root keys as static read-only RegistryKey instances. Each is built from a
 * native handle constant and its display name.
 */
namespace BelmeLor.OpenNETCF
{
	#region PublicClasses
	public sealed class Registry
	{
		public static readonly RegistryKey LocalMachine =new RegistryKey(NativeMethods.HKEY_LOCAL_MACHINE, "HKEY_LOCAL_MACHINE", true, true);
		public static readonly RegistryKey CurrentUser  =new RegistryKey(NativeMethods.HKEY_CURRENT_USER, "HKEY_CURRENT_USER", true, true);
		public static readonly RegistryKey ClassesRoot  =new RegistryKey(NativeMethods.HKEY_CLASSES_ROOT, "HKEY_CLASSES_ROOT", true, true);
		public static readonly RegistryKey Users        =new RegistryKey(NativeMethods.HKEY_USERS, "HKEY_USERS", true, true);
	}
	#endregion PublicClasses
}
