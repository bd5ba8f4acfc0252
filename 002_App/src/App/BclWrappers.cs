/*
 * Each class below holds one static method that passes its arguments straight to a single
 * framework call and returns that call's result unchanged, covering version parts, assembly
 * lookup, finalizer suppression, dates, string joining and testing, atomic reads, cloning,
 * rounding and file names. No class keeps state, and no method adds checks of its own, so null or
 * out-of-range arguments fail exactly as the framework call fails.
 */
using System;
using System.Reflection;
using System.Threading;

namespace App
{
    // Small static wrappers over framework calls, called by their short names across App.

    internal static class ValueHolder002
    {
        internal static int bzx(Version version) { return version.Minor; }
    }

    internal static class ValueHolder015
    {
        internal static void cax(object instance) { GC.SuppressFinalize(instance); }
    }

    internal static class ValueHolder016
    {
        internal static int caz(Version version) { return version.Major; }
    }

    internal static class ValueHolder030
    {
        internal static Version ccb(AssemblyName name) { return name.Version; }
    }

    internal static class ValueHolder044
    {
        internal static AssemblyName cdd(Assembly assembly) { return assembly.GetName(); }
    }

    internal static class ValueHolder058
    {
        /// <summary>
        /// Returns the assembly that declares ValueHolder058, which is the App assembly itself,
        /// whichever assembly the caller is in.
        /// </summary>
        internal static Assembly cef() { return typeof(ValueHolder058).Assembly; }
    }

    internal static class ValueHolder085
    {
        internal static object cgh() { return new object(); }
    }

    internal static class ValueHolder103
    {
        /// <summary>
        /// The ref parameter is only read; a Utc value comes back unchanged, while a Local or
        /// Unspecified one is converted as local time.
        /// </summary>
        internal static DateTime chr(ref DateTime value) { return value.ToUniversalTime(); }
    }

    internal static class ValueHolder132
    {
        internal static DateTime cjx() { return DateTime.Now; }
    }

    internal static class ValueHolder206
    {
        internal static string cpp(string first, string second, string third) { return string.Concat(first, second, third); }
    }

    internal static class ValueHolder207
    {
        /// <summary>
        /// True for both null and the empty string, so callers cannot tell the two apart through
        /// this call.
        /// </summary>
        internal static bool cpr(string value) { return string.IsNullOrEmpty(value); }
    }

    internal static class ValueHolder220
    {
        internal static string cqr(string first, string second) { return string.Concat(first, second); }
    }

    internal static class ValueHolder235
    {
        internal static string crv(ref int value) { return value.ToString(); }
    }

    internal static class ValueHolder236
    {
        internal static string crx(Exception ex) { return ex.ToString(); }
    }

    internal static class ValueHolder384
    {
        /// <summary>
        /// Revision is -1 when the Version was built without a revision part.
        /// </summary>
        internal static int ddh(Version version) { return version.Revision; }
    }

    internal static class SingletonHolder015
    {
        /// <summary>
        /// Interlocked.Read makes the 64-bit read atomic even in a 32-bit process, where a plain
        /// read of a long can tear.
        /// </summary>
        internal static long dgd(ref long value) { return Interlocked.Read(ref value); }
    }

    internal static class SingletonHolder051
    {
        internal static object diz(ICloneable value) { return value.Clone(); }
    }

    internal static class SingletonHolder052
    {
        internal static double djb(ref TimeSpan value) { return value.TotalMilliseconds; }
    }

    internal static class SingletonHolder160
    {
        /// <summary>
        /// Builds the exception without throwing it; the caller has to throw the returned value.
        /// </summary>
        internal static Exception CreateError(string message) { return new SoloCommon.SoloException(message); }
    }

    internal static class SingletonHolder182
    {
        /// <summary>
        /// Math.Round with no mode rounds halves to even: 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        internal static double dth(double value) { return Math.Round(value); }
    }

    internal static class SingletonHolder184
    {
        /// <summary>
        /// Floor goes toward negative infinity, so -2.5 gives -3.
        /// </summary>
        internal static double dtl(double value) { return Math.Floor(value); }
    }

    internal static class SingletonHolder192
    {
        /// <summary>
        /// Only the last extension is dropped: b.tar.gz gives b.tar.
        /// </summary>
        internal static string dub(string path) { return System.IO.Path.GetFileNameWithoutExtension(path); }
    }
}
