/*
 * Exposes a fixed set of read-only static string properties, each returning its own member name as
 * a literal.
 */
namespace App
{
    /// <summary>
    /// The program's hidden message table. Its data is not part of the sources, so every entry
    /// stands for its own member name.
    /// </summary>
    public static class AppMessages
    {
        /// <summary>
        /// Cmds_0 to Cmds_16 form one unbroken run of 17 entries. Each getter has no setter and
        /// returns the same interned literal on every call.
        /// </summary>
        public static string Cmds_0 { get { return "Cmds_0"; } }
        public static string Cmds_1 { get { return "Cmds_1"; } }
        public static string Cmds_2 { get { return "Cmds_2"; } }
        public static string Cmds_3 { get { return "Cmds_3"; } }
        public static string Cmds_4 { get { return "Cmds_4"; } }
        public static string Cmds_5 { get { return "Cmds_5"; } }
        public static string Cmds_6 { get { return "Cmds_6"; } }
        public static string Cmds_7 { get { return "Cmds_7"; } }
        public static string Cmds_8 { get { return "Cmds_8"; } }
        public static string Cmds_9 { get { return "Cmds_9"; } }
        public static string Cmds_10 { get { return "Cmds_10"; } }
        public static string Cmds_11 { get { return "Cmds_11"; } }
        public static string Cmds_12 { get { return "Cmds_12"; } }
        public static string Cmds_13 { get { return "Cmds_13"; } }
        public static string Cmds_14 { get { return "Cmds_14"; } }
        public static string Cmds_15 { get { return "Cmds_15"; } }
        public static string Cmds_16 { get { return "Cmds_16"; } }
        /// <summary>
        /// The VLCW_Code entries come in numbered groups starting at 0, 100, 200, 300, 600 and 700,
        /// and not every number within a group has a member. Code that builds a member name from a
        /// number can only reach the numbers listed here.
        /// </summary>
        public static string VLCW_Code_0 { get { return "VLCW_Code_0"; } }
        public static string VLCW_Code_1 { get { return "VLCW_Code_1"; } }
        public static string VLCW_Code_2 { get { return "VLCW_Code_2"; } }
        public static string VLCW_Code_3 { get { return "VLCW_Code_3"; } }
        /// <summary>
        /// There is no VLCW_Code_4; the run goes straight from 3 to 5 and continues to 15.
        /// </summary>
        public static string VLCW_Code_5 { get { return "VLCW_Code_5"; } }
        public static string VLCW_Code_6 { get { return "VLCW_Code_6"; } }
        public static string VLCW_Code_7 { get { return "VLCW_Code_7"; } }
        public static string VLCW_Code_8 { get { return "VLCW_Code_8"; } }
        public static string VLCW_Code_9 { get { return "VLCW_Code_9"; } }
        public static string VLCW_Code_10 { get { return "VLCW_Code_10"; } }
        public static string VLCW_Code_11 { get { return "VLCW_Code_11"; } }
        public static string VLCW_Code_12 { get { return "VLCW_Code_12"; } }
        public static string VLCW_Code_13 { get { return "VLCW_Code_13"; } }
        public static string VLCW_Code_14 { get { return "VLCW_Code_14"; } }
        public static string VLCW_Code_15 { get { return "VLCW_Code_15"; } }
        /// <summary>
        /// The hundreds group follows the same pattern as the first, 100 to 115.
        /// </summary>
        public static string VLCW_Code_100 { get { return "VLCW_Code_100"; } }
        public static string VLCW_Code_101 { get { return "VLCW_Code_101"; } }
        public static string VLCW_Code_102 { get { return "VLCW_Code_102"; } }
        public static string VLCW_Code_103 { get { return "VLCW_Code_103"; } }
        /// <summary>
        /// As in the first group, the fourth number is skipped: there is no VLCW_Code_104.
        /// </summary>
        public static string VLCW_Code_105 { get { return "VLCW_Code_105"; } }
        public static string VLCW_Code_106 { get { return "VLCW_Code_106"; } }
        public static string VLCW_Code_107 { get { return "VLCW_Code_107"; } }
        public static string VLCW_Code_108 { get { return "VLCW_Code_108"; } }
        public static string VLCW_Code_109 { get { return "VLCW_Code_109"; } }
        public static string VLCW_Code_110 { get { return "VLCW_Code_110"; } }
        public static string VLCW_Code_111 { get { return "VLCW_Code_111"; } }
        public static string VLCW_Code_112 { get { return "VLCW_Code_112"; } }
        public static string VLCW_Code_113 { get { return "VLCW_Code_113"; } }
        public static string VLCW_Code_114 { get { return "VLCW_Code_114"; } }
        public static string VLCW_Code_115 { get { return "VLCW_Code_115"; } }
        /// <summary>
        /// The two-hundreds group runs from 200 to 217.
        /// </summary>
        public static string VLCW_Code_200 { get { return "VLCW_Code_200"; } }
        public static string VLCW_Code_201 { get { return "VLCW_Code_201"; } }
        public static string VLCW_Code_202 { get { return "VLCW_Code_202"; } }
        public static string VLCW_Code_203 { get { return "VLCW_Code_203"; } }
        public static string VLCW_Code_204 { get { return "VLCW_Code_204"; } }
        public static string VLCW_Code_205 { get { return "VLCW_Code_205"; } }
        public static string VLCW_Code_206 { get { return "VLCW_Code_206"; } }
        public static string VLCW_Code_207 { get { return "VLCW_Code_207"; } }
        public static string VLCW_Code_208 { get { return "VLCW_Code_208"; } }
        public static string VLCW_Code_209 { get { return "VLCW_Code_209"; } }
        public static string VLCW_Code_210 { get { return "VLCW_Code_210"; } }
        public static string VLCW_Code_211 { get { return "VLCW_Code_211"; } }
        public static string VLCW_Code_212 { get { return "VLCW_Code_212"; } }
        public static string VLCW_Code_213 { get { return "VLCW_Code_213"; } }
        public static string VLCW_Code_214 { get { return "VLCW_Code_214"; } }
        public static string VLCW_Code_215 { get { return "VLCW_Code_215"; } }
        /// <summary>
        /// Follows 215 directly; there is no VLCW_Code_216.
        /// </summary>
        public static string VLCW_Code_217 { get { return "VLCW_Code_217"; } }
        /// <summary>
        /// 300 to 306 run together, after which the numbering jumps to 321 and then to 341.
        /// </summary>
        public static string VLCW_Code_300 { get { return "VLCW_Code_300"; } }
        public static string VLCW_Code_301 { get { return "VLCW_Code_301"; } }
        public static string VLCW_Code_302 { get { return "VLCW_Code_302"; } }
        public static string VLCW_Code_303 { get { return "VLCW_Code_303"; } }
        public static string VLCW_Code_304 { get { return "VLCW_Code_304"; } }
        public static string VLCW_Code_305 { get { return "VLCW_Code_305"; } }
        public static string VLCW_Code_306 { get { return "VLCW_Code_306"; } }
        /// <summary>
        /// Six entries, 321 to 326, with nothing between 306 and 321.
        /// </summary>
        public static string VLCW_Code_321 { get { return "VLCW_Code_321"; } }
        public static string VLCW_Code_322 { get { return "VLCW_Code_322"; } }
        public static string VLCW_Code_323 { get { return "VLCW_Code_323"; } }
        public static string VLCW_Code_324 { get { return "VLCW_Code_324"; } }
        public static string VLCW_Code_325 { get { return "VLCW_Code_325"; } }
        public static string VLCW_Code_326 { get { return "VLCW_Code_326"; } }
        /// <summary>
        /// Another run of six, 341 to 346.
        /// </summary>
        public static string VLCW_Code_341 { get { return "VLCW_Code_341"; } }
        public static string VLCW_Code_342 { get { return "VLCW_Code_342"; } }
        public static string VLCW_Code_343 { get { return "VLCW_Code_343"; } }
        public static string VLCW_Code_344 { get { return "VLCW_Code_344"; } }
        public static string VLCW_Code_345 { get { return "VLCW_Code_345"; } }
        public static string VLCW_Code_346 { get { return "VLCW_Code_346"; } }
        /// <summary>
        /// The six-hundreds group holds only 600 and 601.
        /// </summary>
        public static string VLCW_Code_600 { get { return "VLCW_Code_600"; } }
        public static string VLCW_Code_601 { get { return "VLCW_Code_601"; } }
        /// <summary>
        /// The seven-hundreds group, 700 to 702, ends the table. Because each value equals its
        /// member's name, renaming a member without also changing its literal would make the
        /// returned text differ from the name.
        /// </summary>
        public static string VLCW_Code_700 { get { return "VLCW_Code_700"; } }
        public static string VLCW_Code_701 { get { return "VLCW_Code_701"; } }
        public static string VLCW_Code_702 { get { return "VLCW_Code_702"; } }
    }
}
