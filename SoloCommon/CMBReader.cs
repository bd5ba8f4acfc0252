/*
 * Loads a whole CMB job file into memory and splits it into a typed header table and a list of
 * entry lines, throwing one of the CMB exceptions on any problem. The constructor reads every
 * line, decompressing when the gzip bytes are present. It then checks the signature line, parses
 * header lines up to ENTRIES, and keeps every non-blank line after that. Header and Entries only
 * expose what the constructor built, and the file is not read again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace SoloCommon
{
    /// <summary>
    /// Reads a CMB job file. The form is plain text (UTF-8), optionally gzip-compressed
    /// (".cmb.gz"; recognised by its gzip signature, not by its name):
    ///   CMB 1                                  format version; this reader reads version 1
    ///   string MojoVersion = Mojo Version      header lines: type, key, "=", value
    ///   double ModelMagnitude = 1.25           types: string, int, double (invariant culture)
    ///   int SerpentineCount = 5
    ///   ENTRIES                                ends the header
    ///   layer 1 ...                            one entry per line, to the end of the file
    /// Blank lines are skipped. Header holds each value boxed as its type; a missing key gives null.
    /// </summary>
    public class CMBReader
    {
        private const int FormatVersion = 1;
        private const string Signature = "CMB";
        private const string EntriesMarker = "ENTRIES";

        /// <summary>
        /// Filled only by ReadHeaderLine; keys are case-sensitive, and a repeated key keeps its
        /// last value.
        /// </summary>
        private readonly Hashtable header = new Hashtable();
        private readonly string[] entries;

        public CMBReader(string path)
        {
            // A directory path also fails File.Exists and is reported as not found.
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                throw new CMBNotFoundException(string.Format("CMB file not found: {0}", path));
            }

            List<string> lines;
            try
            {
                // Any failure to open, decompress or decode, including a corrupt gzip stream,
                // becomes a CMBReadException with the original as its inner exception.
                lines = ReadLines(path);
            }
            catch (Exception e)
            {
                throw new CMBReadException(string.Format("CMB file cannot be read: {0}: {1}", path, e.Message), e);
            }

            int index = 0;
            // Blank lines before the signature are allowed.
            while (index < lines.Count && lines[index].Trim().Length == 0)
            {
                index++;
            }
            // Splitting on null separators splits on any whitespace: "CMB   1" gives "CMB" and
            // "1", while "CMB 1 x" or "cmb 1" fails the check below. A file of only blank lines
            // gives an empty array and is reported as not a CMB file.
            string[] first = index < lines.Count ? lines[index].Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries) : new string[0];
            int version;
            if (first.Length != 2 || first[0] != Signature || !int.TryParse(first[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out version))
            {
                throw new CMBReadException(string.Format("Not a CMB file: {0}", path));
            }
            if (version != FormatVersion)
            {
                throw new CMBInvalidVersionException(string.Format("CMB format version {0} is not {1}: {2}", version, FormatVersion, path));
            }
            // Moves past the signature line.
            index++;

            bool entriesFound = false;
            for (; index < lines.Count; index++)
            {
                string line = lines[index].Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (line == EntriesMarker)
                {
                    entriesFound = true;
                    // The index moves past the marker before the break, since break skips the
                    // loop's own increment.
                    index++;
                    break;
                }
                // index + 1 turns the zero-based index into the one-based line number used in
                // messages.
                ReadHeaderLine(line, index + 1, path);
            }
            if (!entriesFound)
            {
                throw new CMBReadException(string.Format("CMB file has no {0} line: {1}", EntriesMarker, path));
            }

            List<string> entryList = new List<string>();
            // Lines after ENTRIES are trimmed and never parsed; a second ENTRIES line here is just
            // another entry.
            for (; index < lines.Count; index++)
            {
                string line = lines[index].Trim();
                if (line.Length > 0)
                {
                    entryList.Add(line);
                }
            }
            entries = entryList.ToArray();
        }

        /// <summary>
        /// Header values by key: string, int or double as the file declares them; null for a key the
        /// file does not have.
        /// </summary>
        public Hashtable Header
        {
            get { return header; }
        }

        /// <summary>
        /// The job's entries (one toolpath layer each), in file order.
        /// </summary>
        public string[] Entries
        {
            get { return entries; }
        }

        private void ReadHeaderLine(string line, int lineNumber, string path)
        {
            int equals = line.IndexOf('=');
            // equals > 0 rejects a line starting with "=", and a line with no "=" gets an empty
            // declaration. Only the first "=" splits the line, so "string Name = a=b" stores "a=b"
            // under Name.
            string[] declaration = equals > 0 ? line.Substring(0, equals).Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries) : new string[0];
            if (declaration.Length != 2)
            {
                throw new CMBReadException(string.Format("CMB header line {0} is not \"type key = value\": {1}", lineNumber, path));
            }
            string text = line.Substring(equals + 1).Trim();
            object value;
            // Type names are case-sensitive, and an empty string value is allowed, while empty int
            // or double text fails to parse.
            switch (declaration[0])
            {
                case "string":
                    value = text;
                    break;
                case "int":
                    int intValue;
                    if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue))
                    {
                        throw new CMBReadException(string.Format("CMB header line {0}: \"{1}\" is not an int: {2}", lineNumber, text, path));
                    }
                    value = intValue;
                    break;
                case "double":
                    double doubleValue;
                    // NumberStyles.Float with the invariant culture accepts "1.25" and "1e3" but
                    // rejects "1,25" and thousands separators.
                    if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue))
                    {
                        throw new CMBReadException(string.Format("CMB header line {0}: \"{1}\" is not a double: {2}", lineNumber, text, path));
                    }
                    value = doubleValue;
                    break;
                default:
                    throw new CMBReadException(string.Format("CMB header line {0}: unknown type \"{1}\": {2}", lineNumber, declaration[0], path));
            }
            header[declaration[1]] = value;
        }

        private static List<string> ReadLines(string path)
        {
            List<string> lines = new List<string>();
            using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // The first two bytes are peeked. On a file shorter than two bytes ReadByte gives
                // -1, which cannot match, so the file is read as text.
                int first = file.ReadByte();
                int second = file.ReadByte();
                // Rewinds so that both the gzip stream and the plain reader start at byte 0.
                file.Position = 0;
                Stream stream = (first == 0x1f && second == 0x8b) ? (Stream)new GZipStream(file, CompressionMode.Decompress) : file;
                // Disposing the reader also disposes the stream beneath it; the outer using still
                // closes the file if creating the reader throws.
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        lines.Add(line);
                    }
                }
            }
            return lines;
        }
    }
}
