/*
 * Holds process-wide static values: a block size and count, the total size they give, four
 * counters, a running total and three flags, next to one shared lock object.
 */
namespace App
{
    /// <summary>
    /// Shared runtime values.
    /// </summary>
    public static class RuntimeConstants
    {
        //
        // Constants
        //
        private const int m_blockSize = 1953;
        private const int m_blockCount = 600;

        //
        // member variables
        //
        private static readonly object m_lock = new object();
        /// <summary>
        /// This literal equals m_blockSize times m_blockCount (1953 * 600 = 1171800), so a change
        /// to either constant has to be made here by hand as well.
        /// </summary>
        private static readonly int m_totalSize = 1171800;
        private static int m_counterA = 0;
        private static int m_counterB = 0;
        private static int m_counterC = 0;
        private static int m_counterD = 0;
        private static long m_total = 0L;
        private static bool m_flagA = false;
        private static bool m_flagB = false;
        private static bool m_flagC = false;
    }
}
