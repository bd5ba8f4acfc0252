/*
 * Builds, once per process, a static lookup from numeric VLCW status codes to localized message
 * strings, along with a separator line and a regex-escaped pattern for the exception message text.
 * The static constructor fills a local dictionary and publishes it only at the end. As a result
 * the readonly field is either fully populated or, if construction throws, never assigned.
 */
using System.Collections.Generic;

namespace App
{
    public sealed partial class ErrorCatalog2 : IItemCollection, IConfigSink
    {

        /// <summary>
        /// Does no instance setup; the shared tables are prepared by the static constructor before
        /// the type is first used.
        /// </summary>
        public ErrorCatalog2()
        {

        }

        #region VLCW StatusCode static dictionary

        /// <summary>
        /// Keyed by status code. The key set has gaps (no 4, 104 or 216, for instance), and the
        /// dictionary indexer throws KeyNotFoundException for an unlisted code, whereas TryGetValue
        /// reports the miss instead.
        /// </summary>
        static readonly Dictionary<uint, string> statusCodes;
        /// <summary>
        /// Eighty hyphens, built once and shared by all instances.
        /// </summary>
        static readonly string separatorLine = new string('-', 80);
        /// <summary>
        /// Regex.Escape turns any metacharacters in the message text into literal matches, so the
        /// text can be embedded in a larger pattern without being read as regex syntax.
        /// </summary>
        static readonly string exceptionPattern = System.Text.RegularExpressions.Regex.Escape(Common.Properties.Message.VLCW_Code_Exception);
        /// <summary>
        /// Static and shared by all instances; starts null.
        /// </summary>
        static string cachedText = null;

        /// <summary>
        /// Runs once, before the first access to a static member or the first instance creation. An
        /// exception here surfaces as TypeInitializationException and leaves the type unusable for
        /// the rest of the process.
        /// </summary>
        static ErrorCatalog2()
        {
            var statusCode = new Dictionary<uint, string>();
            // Dictionary.Add throws ArgumentException on a duplicate key, so listing a code twice
            // would make this static constructor fail.
            statusCode.Add(0, AppMessages.VLCW_Code_0);
            statusCode.Add(1, AppMessages.VLCW_Code_1);
            statusCode.Add(2, AppMessages.VLCW_Code_2);
            statusCode.Add(3, AppMessages.VLCW_Code_3);
            statusCode.Add(5, AppMessages.VLCW_Code_5);
            statusCode.Add(6, AppMessages.VLCW_Code_6);
            statusCode.Add(7, AppMessages.VLCW_Code_7);
            statusCode.Add(8, AppMessages.VLCW_Code_8);
            statusCode.Add(9, AppMessages.VLCW_Code_9);
            statusCode.Add(10, AppMessages.VLCW_Code_10);
            statusCode.Add(11, AppMessages.VLCW_Code_11);
            statusCode.Add(12, AppMessages.VLCW_Code_12);
            statusCode.Add(13, AppMessages.VLCW_Code_13);
            statusCode.Add(14, AppMessages.VLCW_Code_14);
            statusCode.Add(15, AppMessages.VLCW_Code_15);
            statusCode.Add(100, AppMessages.VLCW_Code_100);
            statusCode.Add(101, AppMessages.VLCW_Code_101);
            statusCode.Add(102, AppMessages.VLCW_Code_102);
            statusCode.Add(103, AppMessages.VLCW_Code_103);
            statusCode.Add(105, AppMessages.VLCW_Code_105);
            statusCode.Add(106, AppMessages.VLCW_Code_106);
            statusCode.Add(107, AppMessages.VLCW_Code_107);
            statusCode.Add(108, AppMessages.VLCW_Code_108);
            statusCode.Add(109, AppMessages.VLCW_Code_109);
            statusCode.Add(110, AppMessages.VLCW_Code_110);
            statusCode.Add(111, AppMessages.VLCW_Code_111);
            statusCode.Add(112, AppMessages.VLCW_Code_112);
            statusCode.Add(113, AppMessages.VLCW_Code_113);
            statusCode.Add(114, AppMessages.VLCW_Code_114);
            statusCode.Add(115, AppMessages.VLCW_Code_115);
            statusCode.Add(200, AppMessages.VLCW_Code_200);
            statusCode.Add(201, AppMessages.VLCW_Code_201);
            statusCode.Add(202, AppMessages.VLCW_Code_202);
            statusCode.Add(203, AppMessages.VLCW_Code_203);
            statusCode.Add(204, AppMessages.VLCW_Code_204);
            statusCode.Add(205, AppMessages.VLCW_Code_205);
            statusCode.Add(206, AppMessages.VLCW_Code_206);
            statusCode.Add(207, AppMessages.VLCW_Code_207);
            statusCode.Add(208, AppMessages.VLCW_Code_208);
            statusCode.Add(209, AppMessages.VLCW_Code_209);
            statusCode.Add(210, AppMessages.VLCW_Code_210);
            statusCode.Add(211, AppMessages.VLCW_Code_211);
            statusCode.Add(212, AppMessages.VLCW_Code_212);
            statusCode.Add(213, AppMessages.VLCW_Code_213);
            statusCode.Add(214, AppMessages.VLCW_Code_214);
            statusCode.Add(215, AppMessages.VLCW_Code_215);
            statusCode.Add(217, AppMessages.VLCW_Code_217);
            // Codes 700–702 are added before the 300 range; insertion order does not affect key
            // lookups.
            statusCode.Add(700, AppMessages.VLCW_Code_700);
            statusCode.Add(701, AppMessages.VLCW_Code_701);
            statusCode.Add(702, AppMessages.VLCW_Code_702);
            statusCode.Add(300, AppMessages.VLCW_Code_300);
            statusCode.Add(301, AppMessages.VLCW_Code_301);
            statusCode.Add(302, AppMessages.VLCW_Code_302);
            statusCode.Add(303, AppMessages.VLCW_Code_303);
            statusCode.Add(304, AppMessages.VLCW_Code_304);
            statusCode.Add(305, AppMessages.VLCW_Code_305);
            statusCode.Add(306, AppMessages.VLCW_Code_306);
            statusCode.Add(321, AppMessages.VLCW_Code_321);
            statusCode.Add(322, AppMessages.VLCW_Code_322);
            statusCode.Add(323, AppMessages.VLCW_Code_323);
            statusCode.Add(324, AppMessages.VLCW_Code_324);
            statusCode.Add(325, AppMessages.VLCW_Code_325);
            statusCode.Add(326, AppMessages.VLCW_Code_326);
            statusCode.Add(341, AppMessages.VLCW_Code_341);
            statusCode.Add(342, AppMessages.VLCW_Code_342);
            statusCode.Add(343, AppMessages.VLCW_Code_343);
            statusCode.Add(344, AppMessages.VLCW_Code_344);
            statusCode.Add(345, AppMessages.VLCW_Code_345);
            statusCode.Add(346, AppMessages.VLCW_Code_346);
            statusCode.Add(600, AppMessages.VLCW_Code_600);
            statusCode.Add(601, AppMessages.VLCW_Code_601);

            // Assigned last, so a partially filled dictionary is never published.
            statusCodes = statusCode;
        }

        #endregion
    }
}
