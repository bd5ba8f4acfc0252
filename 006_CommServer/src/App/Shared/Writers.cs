/*
 * Gives the status, cassette pair and odometer their text form, plus small helpers around them.
 * Each Write passes its fields in a fixed order to Setup.WriteField, one Name=Value line each.
 * CassettePair nests two cassette writes under section lines, and ConnectionManager's Answer adds
 * the closing empty line. The two file stores count as enabled by whether their folder exists, and
 * SeededBufferPool builds its text once under a lock.
 */
namespace App.Shared {
    using System;
    using System.IO;
    using System.Text;

    public sealed partial class PrinterStatus
    {
        public string ControllerId { get; set; }
        public string ControllerLicense { get; set; }
        public string HashAlgorithm { get; set; }

        /// <summary>
        /// Marks the status as just read from the controller.
        /// </summary>
        internal void Refreshed() {
            // DateTime.Now is local time, so this stamp shifts if the machine clock or its time
            // zone changes.
            this.modelupdatetime = DateTime.Now;
        }

        /// <summary>
        /// The call order here is the line order a STATUS client receives, so renaming or
        /// reordering fields changes the protocol. Elapsed is a TimeSpan and comes out in invariant
        /// form, for example 42 seconds as 00:00:42; any DateTime field comes out as
        /// yyyy-MM-ddTHH:mm:ss.
        /// </summary>
        public void Write(TextWriter writer) {
            Setup.WriteField(writer, "Firmware", Firmware);
            Setup.WriteField(writer, "ControllerVersion", ControllerVersion);
            Setup.WriteField(writer, "DeviceId", DeviceId);
            Setup.WriteField(writer, "ModelerStatus", ModelerStatus);
            Setup.WriteField(writer, "ModelerExplanation", ModelerExplanation);
            Setup.WriteField(writer, "CurrentLayer", CurrentLayer);
            Setup.WriteField(writer, "PartCurrentTemp", PartCurrentTemp);
            Setup.WriteField(writer, "SupportCurrentTemp", SupportCurrentTemp);
            Setup.WriteField(writer, "EnvelopeCurrentTemp", EnvelopeCurrentTemp);
            Setup.WriteField(writer, "PartSetTemp", PartSetTemp);
            Setup.WriteField(writer, "SupportSetTemp", SupportSetTemp);
            Setup.WriteField(writer, "EnvelopeSetTemp", EnvelopeSetTemp);
            Setup.WriteField(writer, "PartTip", PartTip);
            Setup.WriteField(writer, "SupportTip", SupportTip);
            Setup.WriteField(writer, "CurrentTime", CurrentTime);
            Setup.WriteField(writer, "Elapsed", Elapsed);
            Setup.WriteField(writer, "HasTimedOut", HasTimedOut);
            Setup.WriteField(writer, "StartTime", StartTime);
            Setup.WriteField(writer, "ElapsedBuildTime", ElapsedBuildTime);
        }
    }

    public sealed partial class MaterialCassette
    {
        /// <summary>
        /// This runs twice per CASSETTES answer, once under each section line. The same names
        /// therefore repeat, and only the preceding [name] line tells the two cassettes apart.
        /// </summary>
        public void Write(TextWriter writer) {
            Setup.WriteField(writer, "MaterialName", MaterialName);
            Setup.WriteField(writer, "MfgDate", MfgDate);
            Setup.WriteField(writer, "MfgLot", MfgLot);
            Setup.WriteField(writer, "InitialVolume", InitialVolume);
            Setup.WriteField(writer, "FirstUseDate", FirstUseDate);
            Setup.WriteField(writer, "SerialNumber", SerialNumber);
            Setup.WriteField(writer, "RemainingVolume", RemainingVolume);
            Setup.WriteField(writer, "Status", Status);
        }
    }

    public sealed partial class CassettePair
    {
        /// <summary>
        /// Each cassette's fields follow a [name] line of their own.
        /// </summary>
        public void Write(TextWriter writer) {
            writer.WriteLine("[ModelCassette]");
            ModelCassette.Write(writer);
            writer.WriteLine("[SupportCassette]");
            SupportCassette.Write(writer);
        }
    }

    public sealed partial class MaterialOdometer
    {
        public void Write(TextWriter writer) {
            Setup.WriteField(writer, "RunTimeOdometer", RunTimeOdometer);
            Setup.WriteField(writer, "BuildTimeOdometer", BuildTimeOdometer);
            Setup.WriteField(writer, "SerialNumber", SerialNumber);
        }
    }

    public sealed partial class LocalFileStore
    {
        /// <summary>
        /// Enabled means the CommServer folder under common application data exists. Nothing here
        /// creates it; Installer.CreatePath does that when it is called.
        /// </summary>
        public override bool IsEnabled() {
            return Directory.Exists(Installer.commpath);
        }
    }

    public sealed partial class BackupFileStore
    {
        /// <summary>
        /// The Log folder sits inside the local store's folder, so this store can only be enabled
        /// when the local one is too.
        /// </summary>
        public override bool IsEnabled() {
            return Directory.Exists(Installer.commlogpath);
        }
    }

    internal sealed partial class SeededBufferPool
    {
        /// <summary>
        /// The token is the libTxt text picked by the selector, fetched once. Those texts are
        /// hidden: text N stands for the placeholder "LT" + N.
        /// </summary>
        public string GetText() {
            // The lock makes only the first caller build the text. Concurrent callers wait, then
            // read the same builder.
            lock(syncRoot) {
                if (!initialized) {
                    buffers[selector] = new StringBuilder("LT" + selector);
                    initialized = true;
                }
                // ToString makes a new string on each call, so callers cannot change the stored
                // text.
                return buffers[selector].ToString();
            }
        }
    }
}
