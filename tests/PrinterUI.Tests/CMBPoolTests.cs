/*
 * Tests the printer UI's job pool and CMB reader on example files copied from the data folder
 * beside the test binaries. The first test fills a fresh job folder with two job files and an
 * unrelated text file and sets their write times. It then checks that the pool lists only the
 * jobs, oldest first, with values read from their contents, adds a dropped file only once, and
 * deletes a job's file together with its entry. The second test writes malformed contents to a
 * temporary file and expects the reader's constructor to throw CMBReadException.
 */
using System;
using System.IO;
using Solo.PrinterUI.PrinterUIModel;
using SoloCommon;
using Xunit;

namespace PrinterUI.Tests
{
    /// <summary>
    /// The job pool: 005's CMBPool over a job folder, and the CMB files it reads.
    /// </summary>
    public class CMBPoolTests
    {
        /// <summary>
        /// Example job file names: the owner in parentheses becomes the entry's User, and the
        /// second file is gzip-compressed.
        /// </summary>
        internal const string PartFile = "Part_@_(owner=ann)(ver=1).cmb";
        internal const string BracketFile = "Bracket_@_(owner=ann)(ver=2).cmb.gz";

        /// <summary>
        /// Example files are expected in a data folder under the test output directory.
        /// </summary>
        internal static string Example(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        internal static string NewJobFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "jobs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void PoolListsTheJobFolderAddsADroppedFileAndDeletesAJob()
        {
            string folder = NewJobFolder();
            string bracket = Path.Combine(folder, BracketFile);
            string part = Path.Combine(folder, PartFile);
            File.Copy(Example(BracketFile), bracket);
            File.Copy(Example(PartFile), part);
            File.WriteAllText(Path.Combine(folder, "readme.txt"), "not a job");
            // Part is made older than Bracket, so the oldest-first listing puts Part at index 0
            // whatever order the files were copied in.
            File.SetLastWriteTime(part, DateTime.Now.AddMinutes(-2));
            File.SetLastWriteTime(bracket, DateTime.Now.AddMinutes(-1));

            // listed oldest first, with the header data and the name's owner and version
            CMBPool pool = new CMBPool(folder);
            // Two entries, because readme.txt is not a job file.
            Assert.Equal(2, pool.PrintableCMBs.Count);
            PrintableCMBFile first = pool.PrintableCMBs[0];
            Assert.Equal("Part", first.DisplayName);
            Assert.Equal("ann", first.User);
            // The compiled folder name is the file name in lower case without its extension.
            Assert.Equal("part_@_(owner=ann)(ver=1)", first.CompiledFolderName);
            Assert.Equal(5, first.NumLayers);
            Assert.Equal(1.25, first.PartMaterialEstimate);
            Assert.Equal(0.5, first.SupportMaterialEstimate);
            Assert.Equal(TimeSpan.FromMinutes(10), first.DurationEstimate);
            Assert.Equal("M30v2_IVR", first.PartMaterial);
            // An 8 by 8 thumbnail at 4 bytes per pixel, which is 256 bytes.
            Assert.Equal(8 * 8 * 4, first.ThumbnailBytes.Length);
            PrintableCMBFile gzipped = pool.PrintableCMBs[1];
            // The display name comes from the file's contents, not its name: this file's name
            // begins with Bracket, but it shows Bracket2.
            Assert.Equal("Bracket2", gzipped.DisplayName);
            Assert.Equal(8, gzipped.NumLayers);

            // a file dropped into the folder is added once
            string dropped = Path.Combine(folder, "Part_@_(owner=bob)(ver=1).cmb");
            File.Copy(Example(PartFile), dropped);
            pool.AddCMB(new PrintableCMBFile(dropped));
            // Adding the same path twice gives a single new entry, placed at the end of the list.
            pool.AddCMB(new PrintableCMBFile(dropped));
            Assert.Equal(3, pool.PrintableCMBs.Count);
            Assert.Equal("bob", pool.PrintableCMBs[2].User);

            // deleting a job removes its file and its entry
            string error = null;
            Assert.True(pool.DeleteCMB(first, ref error));
            // On success the error string is set to empty, replacing the null passed in.
            Assert.Equal("", error);
            Assert.False(File.Exists(part));
            Assert.Equal(2, pool.PrintableCMBs.Count);
            Assert.DoesNotContain(first, pool.PrintableCMBs);

            Directory.Delete(folder, true);
        }

        /// <summary>
        /// One content has a non-numeric int value and the other has no ENTRIES line; either must
        /// make construction fail.
        /// </summary>
        [Theory]
        [InlineData("CMB 1\nint SerpentineCount = five\nENTRIES\n")]
        [InlineData("CMB 1\nstring MojoVersion = Mojo Version\n")]
        public void ReaderRefusesABadHeaderValueAndAMissingEntriesLine(string content)
        {
            // GetTempFileName creates the file, and the finally block removes it even when the
            // assertion fails.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, content);
            try
            {
                Assert.IsType<CMBReadException>(Record.Exception(() => new CMBReader(file)));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
