/*
 * Holds a display name, owner and full path, and converts them to and from one '|'-separated
 * string. The string constructor splits a saved string into the three fields, and OutputString
 * joins them back with a trailing delimiter.
 */
using System;
using System.Diagnostics;

namespace Solo.PrinterUI.UIServiceLayer
{
    internal class LastCMBInfo
    {
        const char FieldDelimiter = '|';
        string _displayName;
        string _owner;
        string _fullPath;

        void initValues()
        {
            _displayName = "";
            _owner = "";
            _fullPath = "";
        }

        public LastCMBInfo()
        {
            initValues();
        }

        /// <summary>
        /// Parses strings shaped like OutputString's result: "a|b|c|" splits into four tokens, and
        /// only the first three are used. initString must not be null, because Equals is called on
        /// it outside the try.
        /// </summary>
        public LastCMBInfo(string initString)
        {
            initValues();
            if (!initString.Equals(""))
            {
                string[] toks = initString.Split(new char[] {FieldDelimiter});
                // With fewer than three tokens the index throws and the error is only traced.
                // Fields already read keep their values and the rest stay empty, so "a|b" gives
                // owner "b" and an empty path.
                try
                {
                    _displayName = toks[0];
                    _owner = toks[1];
                    _fullPath = toks[2];
                }
                catch (Exception e)
                {
                    Trace.WriteLine(string.Format("** Exception caught in Solo Control Panel, LastCMBInfo message:[{0}]", e.Message));
                }
            }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public string Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        public string FullPath
        {
            get { return _fullPath; }
            set { _fullPath = value; }
        }

        public string OutputString()
        {
            return DisplayName + FieldDelimiter + Owner + FieldDelimiter + FullPath + FieldDelimiter;
        }
    }
}
