// Stands in for the iOS app shell as XcodeBinding's DllImport("__Internal") entries reach it: the name
// resolves to the small native library built from ios/shell.c, whose _getMarket answers what the app
// shell stand-in answers for getMarket (setting GAME_MARKET).
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Loader;

namespace UnityEngine.StandIn
{
	static unsafe class IosShell
	{
		static IntPtr lib;

		// Runs when the engine stand-in is loaded, before any game class (XcodeBinding is a MonoBehaviour).
#pragma warning disable CA2255
		[System.Runtime.CompilerServices.ModuleInitializer]
#pragma warning restore CA2255
		internal static void Register()
		{
			AssemblyLoadContext.Default.ResolvingUnmanagedDll += (assembly, name) => name == "__Internal" ? Load() : IntPtr.Zero;
		}

		static IntPtr Load()
		{
			if (lib == IntPtr.Zero)
			{
				lib = NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libiosshell.so"));
				((delegate* unmanaged<delegate* unmanaged<int>, void>)NativeLibrary.GetExport(lib, "shell_set"))(&Market);
			}
			return lib;
		}

		[UnmanagedCallersOnly]
		static int Market() { return (int)Shell.Call("getMarket", null); }
	}
}
