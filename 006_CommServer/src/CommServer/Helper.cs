/*
 * Declares 52 native entry points, fnlibTxt0 through fnlibTxt51, exported from libTxt.dll, and no
 * other code. Each one has the same shape: a StringBuilder that the native side writes into, an
 * int length, and an int result. No managed code sits between a caller and the DLL, so checking
 * the return value and sizing the buffer are both left to the caller.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace CommServer
{
    /// <summary>
    /// Only static extern members, so callers use the class name directly and never need an
    /// instance.
    /// </summary>
    internal sealed class Helper
    {

        #region DLL code
        /// <summary>
        /// libTxt.dll is loaded on the first call to any of these methods, not at startup; a
        /// missing DLL throws DllNotFoundException at that call, and a missing export throws
        /// EntryPointNotFoundException. With no EntryPoint given, the export is looked up by the
        /// method's own name.
        /// </summary>
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt0(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt1(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt2(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt3(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt4(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt5(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt6(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt7(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt8(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt9(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt10(System.Text.StringBuilder wcTxt, int len);

        /// <summary>
        /// CharSet.Unicode marshals the text as UTF-16 wide characters, so the native functions
        /// must take and write wide-character buffers.
        /// </summary>
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt11(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt12(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt13(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt14(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt15(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt16(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt17(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt18(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt19(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt20(System.Text.StringBuilder wcTxt, int len);

        /// <summary>
        /// The marshaller sizes the native buffer from the StringBuilder's Capacity, not from len.
        /// For example, new StringBuilder(256) gets room for 256 characters plus a terminator, so
        /// len should not exceed the capacity the caller set.
        /// </summary>
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt21(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt22(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt23(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt24(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt25(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt26(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt27(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt28(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt29(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt30(System.Text.StringBuilder wcTxt, int len);

        /// <summary>
        /// After the call returns, the native text is copied back into the StringBuilder up to its
        /// first null character. The int result is handed back unchanged, with no managed meaning
        /// attached to it here.
        /// </summary>
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt31(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt32(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt33(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt34(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt35(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt36(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt37(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt38(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt39(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt40(System.Text.StringBuilder wcTxt, int len);

        /// <summary>
        /// Each call blocks the calling thread until the native function returns. Nothing here
        /// serializes calls, so whether two threads may call at once depends on the DLL itself.
        /// </summary>
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt41(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt42(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt43(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt44(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt45(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt46(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt47(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt48(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt49(System.Text.StringBuilder wcTxt, int len);
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt50(System.Text.StringBuilder wcTxt, int len);
        /// <summary>
        /// The last declaration; any further export would need another declaration with a matching
        /// name and the same parameter shape.
        /// </summary>
        [DllImport("libTxt.dll", CharSet = CharSet.Unicode)]
        internal static extern int fnlibTxt51(System.Text.StringBuilder wcTxt, int len);

        #endregion
    }
}
