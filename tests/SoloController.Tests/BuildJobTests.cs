/*
 * End-to-end tests of build jobs against a running controller, reached through ControllerFixture
 * and duplex service channels whose callbacks a Callbacks object records. Each test copies the
 * example CMB file into its own temporary folder, starts a job through IBuild, and polls the
 * controller's state. Every state seen is collected so a failure message can list them. The tests
 * in the Controller collection share one controller, so they wait for Idle before relying on a
 * fresh state. The last test builds a controller of its own to see the answer when no job has run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using Xunit;

namespace SoloController.Tests
{
    /// <summary>
    /// The build jobs through the running controller: print a CMB to PartDone, pause and resume,
    /// abort, and the answers for bad files, a busy printer and no job.
    /// </summary>
    [Collection("Controller")]
    public class BuildJobTests
    {
        /// <summary>
        /// The tests expect the controller to take the job name Part from this file name.
        /// </summary>
        private const string ExampleName = "Part_@_(owner=ann)(ver=1).cmb";
        private readonly ControllerFixture fixture;

        public BuildJobTests(ControllerFixture fixture)
        {
            this.fixture = fixture;
        }

        private static string Example()
        {
            // Creates a fresh folder on every call, so files written next to the copy never
            // collide between tests.
            string folder = Path.Combine(Path.GetTempPath(), "solo-cmb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, ExampleName);
            // File.Copy cannot meet an existing target here, because the folder is new.
            File.Copy(FindExample(), path);
            return path;
        }

        /// <summary>
        /// The example file shipped in tests/data, beside this source or up from the test's folder.
        /// </summary>
        private static string FindExample([System.Runtime.CompilerServices.CallerFilePath] string source = "")
        {
            // source is this file's path at compile time, filled in by CallerFilePath. This finds
            // tests/data when the tests run from a build of the source tree.
            string beside = Path.Combine(Path.GetDirectoryName(source), "..", "data", ExampleName);
            if (File.Exists(beside)) return beside;
            // Otherwise climbs from the test binaries' folder up to the root, trying data and
            // tests/data at each level.
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                foreach (string candidate in new[] { Path.Combine(dir.FullName, "data", ExampleName), Path.Combine(dir.FullName, "tests", "data", ExampleName) })
                {
                    if (File.Exists(candidate)) return candidate;
                }
            }
            // Reached only when no candidate place holds the file.
            throw new FileNotFoundException(ExampleName);
        }

        private bool WaitForState(SoloStateCode wanted, ICollection<SoloStateCode> seen, int timeoutMs)
        {
            // Every polled state is added to seen, including the last one, so callers can report
            // the whole sequence on failure.
            return ControllerFixture.WaitFor(() => { SoloStateCode s = fixture.State(); seen.Add(s); return s == wanted; }, timeoutMs);
        }

        [Fact]
        public void PrintsTheExampleThroughPrebuildAndBuildingToPartDone()
        {
            var callbacks = new Callbacks();
            IBuild build = fixture.Duplex<IBuild>(callbacks, "SoloBuild");
            var seen = new HashSet<SoloStateCode>();

            // 0 means the job was accepted.
            Assert.Equal(0, build.ExecuteCMB(Example(), ""));
            JobInfo job = null;
            Assert.Equal(0, fixture.Status.GetJobStatus(ref job));
            Assert.Equal("Part", job.JobName);
            // 5 is the number of layers the tests expect from the example file.
            Assert.Equal(5, job.TotalLayers);

            // These are updated from the polling lambda on each check.
            int layer = 0, toolpath = 0, vertex = 0, maxLayer = 0;
            Assert.True(ControllerFixture.WaitFor(() =>
            {
                SoloStateCode s = fixture.State();
                seen.Add(s);
                fixture.Status.GetBuildInfo(ref layer, ref toolpath, ref vertex);
                // The highest layer is kept, so the check below does not depend on the layer
                // reported at the last poll.
                maxLayer = Math.Max(maxLayer, layer);
                // && binds tighter than ||, so Idle counts only after Building has been seen. This
                // covers a PartDone that passes between two polls.
                return s == SoloStateCode.PartDone || s == SoloStateCode.Idle && seen.Contains(SoloStateCode.Building);
            }, 60000), "states seen: " + string.Join(",", seen));
            Assert.Contains(SoloStateCode.Prebuild, seen);
            Assert.Contains(SoloStateCode.Building, seen);
            Assert.True(callbacks.WaitFor("BuildComplete", 1, 5000));
            Assert.True(maxLayer > 0);
            // Waits for Idle again before reading the finished job's status.
            Assert.True(ControllerFixture.WaitFor(() => fixture.State() == SoloStateCode.Idle, 20000));

            // the finished job keeps the file's height, and its start comes before its end
            Assert.Equal(0, fixture.Status.GetJobStatus(ref job));
            Assert.Equal(0.05, job.PartMaxZ);
            Assert.True(job.StartTime < job.EndTime, job.StartTime + " is not before " + job.EndTime);
        }

        [Fact]
        public void CompilesTheExampleAndRunsTheCompiledFile()
        {
            var callbacks = new Callbacks();
            IBuild build = fixture.Duplex<IBuild>(callbacks, "SoloBuild");
            var seen = new HashSet<SoloStateCode>();

            // The shared controller may still be ending an earlier test's job.
            Assert.True(WaitForState(SoloStateCode.Idle, seen, 20000));
            Assert.Equal(0, build.CompileCMB(Example(), ""));
            Assert.True(callbacks.WaitFor("BuildComplete", 1, 10000));

            // The compiled toolpath is written beside the controller's temporary files.
            string compiled = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(ExampleName) + ".tp");
            Assert.True(File.Exists(compiled));
            Assert.Equal(0, build.ExecuteBin(compiled, false));
            Assert.True(WaitForState(SoloStateCode.Building, seen, 20000), "states seen: " + string.Join(",", seen));
            // BuildComplete counts add up for this Callbacks object: 1 after the compile, 2 after
            // this run.
            Assert.True(callbacks.WaitFor("BuildComplete", 2, 30000));
            Assert.True(WaitForState(SoloStateCode.Idle, seen, 20000));

            // After a finished run, a toolpath that fails at once still ends its build.
            Assert.Equal(0, build.ExecuteBin(compiled + ".gone", false));
            // A path that does not exist is still accepted with 0. Its failure shows only as the
            // third BuildComplete.
            Assert.True(callbacks.WaitFor("BuildComplete", 3, 30000));
            // The message names the state if the controller never returns to Idle.
            Assert.True(WaitForState(SoloStateCode.Idle, seen, 20000), "the state stays " + fixture.State());
        }

        [Fact]
        public void PausesResumesAndAbortsAPrint()
        {
            var callbacks = new Callbacks();
            IBuild build = fixture.Duplex<IBuild>(callbacks, "SoloBuild");
            var seen = new HashSet<SoloStateCode>();

            Assert.Equal(0, build.ExecuteCMB(Example(), ""));
            Assert.True(WaitForState(SoloStateCode.Building, seen, 30000), "states seen: " + string.Join(",", seen));
            // Pause is asked only after Building has been reached.
            Assert.Equal(0, build.Pause());
            Assert.True(callbacks.WaitFor("BuildPaused", 1, 5000));
            Assert.True(WaitForState(SoloStateCode.Paused_User, seen, 10000), "states seen: " + string.Join(",", seen));
            Assert.Equal(0, build.Resume());
            Assert.True(WaitForState(SoloStateCode.Building, seen, 10000), "states seen: " + string.Join(",", seen));

            Assert.Equal(0, build.AbortBuild());
            Assert.True(callbacks.WaitFor("BuildAborted", 1, 5000));
            Assert.True(WaitForState(SoloStateCode.PartAborted, seen, 20000), "states seen: " + string.Join(",", seen));
            // An aborted job raises BuildAborted and never BuildComplete.
            Assert.Equal(0, callbacks.Count("BuildComplete"));
            Assert.True(ControllerFixture.WaitFor(() => fixture.State() == SoloStateCode.Idle, 20000));
        }

        [Fact]
        public void BadFilesBusyPrinterAndNoJobGiveTheirCodes()
        {
            // A controller of its own, so that no job has run on it yet.
            using (var own = new ControllerFixture())
            {
                var callbacks = new Callbacks();
                IBuild build = own.Duplex<IBuild>(callbacks, "SoloBuild");
                // Example() is used for its fresh folder; all the bad files are written there
                // beside the good copy.
                string folder = Path.GetDirectoryName(Example());
                // write creates a file with the given text in that folder and returns its path.
                Func<string, string, string> write = (name, text) => { string p = Path.Combine(folder, name); File.WriteAllText(p, text); return p; };
                string good = File.ReadAllText(Path.Combine(folder, ExampleName));

                JobInfo none = null;
                // Before any job, the fresh controller answers NoActiveJob.
                Assert.Equal((int)SoloErrorCode.NoActiveJob, own.Status.GetJobStatus(ref none));

                // A file that does not exist.
                Assert.Equal((int)SoloErrorCode.CMBFileNotFound, build.ExecuteCMB(Path.Combine(folder, "Gone_@_(owner=ann)(ver=1).cmb"), ""));
                // Text that is not a CMB file at all.
                Assert.Equal((int)SoloErrorCode.CMBFileRead, build.ExecuteCMB(write("Junk_@_(owner=ann)(ver=1).cmb", "not a cmb\n"), ""));
                // The good file with its version header changed.
                Assert.Equal((int)SoloErrorCode.CMBFileVersion, build.ExecuteCMB(write("Old_@_(owner=ann)(ver=1).cmb", good.Replace("CMB 1", "CMB 9")), ""));
                // The good file without the marker text it normally contains.
                Assert.Equal((int)SoloErrorCode.CMBFileNotMojo, build.ExecuteCMB(write("Other_@_(owner=ann)(ver=1).cmb", good.Replace("Mojo Version", "Other")), ""));

                Assert.Equal(0, build.ExecuteCMB(Path.Combine(folder, ExampleName), ""));
                // A second start while the first job still runs is refused.
                Assert.Equal((int)SoloErrorCode.PrinterBusy, build.ExecuteCMB(Path.Combine(folder, ExampleName), ""));
                // Ends the job before the fixture is disposed. The channel is then aborted rather
                // than closed.
                Assert.Equal(0, build.AbortBuild());
                ((IClientChannel)build).Abort();
            }
        }
    }
}
