/*
 * Declares 52 native entry points, fnlibTxt0 to fnlibTxt51, in libTxt.dll, all with the same
 * shape: a UTF-16 StringBuilder buffer and an int length, returning an int. Nothing here
 * interprets the returned int or the buffer contents, so callers decide what success means. The
 * class is sealed and has no instance members, so it is used only through its static externs from
 * inside the assembly.
 */
using System.CodeDom.Compiler;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;

namespace SoloController
{
	internal sealed class LibTxt
	{
		/// <summary>
		/// No EntryPoint is given, so the method name is the export that is looked up. Because
		/// CharSet is Unicode and ExactSpelling is false, the runtime on Windows tries the name
		/// with a W suffix before the plain name.
		/// </summary>
		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt0(StringBuilder wcTxt, int len);

		/// <summary>
		/// Binding happens on the first call, not at class load. If the DLL cannot be found, that
		/// call throws DllNotFoundException, and if the export is missing it throws
		/// EntryPointNotFoundException.
		/// </summary>
		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt1(StringBuilder wcTxt, int len);

		/// <summary>
		/// A StringBuilder is marshaled as an in/out wide-character buffer sized by its capacity,
		/// so the capacity should be no smaller than the len passed with it.
		/// </summary>
		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt2(StringBuilder wcTxt, int len);

		/// <summary>
		/// SetLastError is left false, so Marshal.GetLastWin32Error after these calls does not
		/// reflect the native call.
		/// </summary>
		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt3(StringBuilder wcTxt, int len);

		/// <summary>
		/// The default Winapi calling convention applies, which is stdcall on 32-bit Windows.
		/// </summary>
		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt4(StringBuilder wcTxt, int len);

		/// <summary>
		/// The trailing index only tells the exports apart; every declaration marshals in the same
		/// way.
		/// </summary>
		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt5(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt6(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt7(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt8(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt9(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt10(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt11(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt12(StringBuilder wcTxt, int len);

		/// <summary>
		/// Text that native code writes back becomes visible through the same StringBuilder after
		/// the call returns.
		/// </summary>
		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt13(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt14(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt15(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt16(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt17(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt18(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt19(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt20(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt21(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt22(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt23(StringBuilder wcTxt, int len);

		/// <summary>
		/// Every declaration loads the same DLL, so the search-path rules that resolve one of them
		/// resolve them all.
		/// </summary>
		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt24(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt25(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt26(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt27(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt28(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt29(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt30(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt31(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt32(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt33(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt34(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt35(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt36(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt37(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt38(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt39(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt40(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt41(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt42(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt43(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt44(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt45(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt46(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt47(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt48(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt49(StringBuilder wcTxt, int len);

		/// <summary>
		/// Passing a null StringBuilder sends a null pointer, and the native side must accept that
		/// or the call fails natively.
		/// </summary>
		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt50(StringBuilder wcTxt, int len);

		[DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
		internal static extern int fnlibTxt51(StringBuilder wcTxt, int len);
	}
}
