/*
 * Declares 52 native entry points, fnlibTxt0 through fnlibTxt51, all exported by libTxt.dll and
 * all with the same shape: a caller-owned StringBuilder, an int length, and an int result. The
 * class holds no fields and no managed logic, so every call goes straight to native code. What
 * each export writes and what its result means is decided inside the DLL, not here. Callers pick
 * one declaration by name; nothing in this class dispatches by index.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace FWLoad.SoloControllerService
{
    /// <summary>
    /// Sealed and given only static extern members, so it acts as a namespace for the imports; no
    /// instance of it is needed to call them.
    /// </summary>
    internal sealed class Utilities
    {
        /// <summary>
        /// With CharSet.Unicode, the marshaller hands the native side a UTF-16 buffer sized from
        /// the StringBuilder's Capacity and copies the text back into the StringBuilder after the
        /// call returns. A caller must therefore set Capacity large enough before the call; a
        /// native write past that capacity is not checked on the managed side.
        /// </summary>
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt0(StringBuilder wcTxt, int len);

        /// <summary>
        /// No CallingConvention is given, so the platform default (Winapi, which is StdCall on
        /// 32-bit Windows) applies. The native export has to use that same convention, or the stack
        /// is left unbalanced after the call.
        /// </summary>
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt1(StringBuilder wcTxt, int len);

        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt2(StringBuilder wcTxt, int len);

        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt3(StringBuilder wcTxt, int len);

        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt4(StringBuilder wcTxt, int len);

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

        /// <summary>
        /// Without an EntryPoint setting, the export is looked up by the C# method name. Renaming
        /// fnlibTxt10, or any sibling, changes which native symbol is bound.
        /// </summary>
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt10(StringBuilder wcTxt, int len);

        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt11(StringBuilder wcTxt, int len);

        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt12(StringBuilder wcTxt, int len);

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
        /// Binding is lazy and per method. A missing libTxt.dll raises DllNotFoundException, and a
        /// missing export raises EntryPointNotFoundException, only when that method is first
        /// called. Declarations that are never called are never resolved.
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

        /// <summary>
        /// The int return value and the len parameter are both marshalled as 32-bit integers.
        /// Switching either to long or IntPtr would no longer match a native int signature, and on
        /// x86 that misreads the arguments.
        /// </summary>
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

        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt50(StringBuilder wcTxt, int len);

        /// <summary>
        /// This is the last of 52 declarations, numbered 0 to 51 with no gaps. Any caller that
        /// builds the choice from a number must keep it within that range, since there is no
        /// fnlibTxt52.
        /// </summary>
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt51(StringBuilder wcTxt, int len);

    }
}
