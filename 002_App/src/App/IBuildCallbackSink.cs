/*
 * Logs job notifications through one shared instance. Each public method passes its own name and
 * its arguments to Write, which emits a single eInfo log line: the name followed by the values,
 * separated by spaces. No state is kept, so the calls need no particular order.
 */
using System;
using System.Collections.ObjectModel;

namespace App
{
    /// <summary>
    /// The one receiver of the job notifications that no service contract carries (job info and
    /// finish, visualizer and build time info, build messages, user pause and resume, errors and
    /// warnings, material changes). Each notification is written to the log.
    /// </summary>
    public sealed class IBuildCallbackSink
    {
        /// <summary>
        /// Created by the type initializer; the private constructor leaves this as the only
        /// instance.
        /// </summary>
        private static readonly IBuildCallbackSink s_instance = new IBuildCallbackSink();

        private IBuildCallbackSink()
        {
        }

        /// <summary>
        /// The process-wide sink.
        /// </summary>
        public static IBuildCallbackSink Instance
        {
            get { return s_instance; }
        }

        public void SendJobInfo(int serialNumber, string title, int totalTime, string materialName,
                                string partMaterial, string supportMaterial, double partVolume, double supportVolume,
                                int layerCount, string sliceHeight, ReadOnlyCollection<string> messages, string source,
                                string creationDate, double partTemp, double supportTemp, double ovenTemp)
        {
            // The messages are joined with | so they take up one field of the line. A null
            // collection makes String.Join throw ArgumentNullException.
            Write("SendJobInfo", serialNumber, title, totalTime, materialName, partMaterial, supportMaterial,
                  partVolume, supportVolume, layerCount, sliceHeight, String.Join("|", messages), source,
                  creationDate, partTemp, supportTemp, ovenTemp);
        }

        public void SendJobFinished(int serialNumber, string title, int totalTime, double partTemp, double supportTemp, double ovenTemp)
        {
            Write("SendJobFinished", serialNumber, title, totalTime, partTemp, supportTemp, ovenTemp);
        }

        public void SendVisualizerInfo(int serialNumber, string title, int totalTime, double partTemp, double supportTemp,
                                       double ovenTemp, uint partTankVolume, uint supportTankVolume)
        {
            Write("SendVisualizerInfo", serialNumber, title, totalTime, partTemp, supportTemp, ovenTemp,
                  partTankVolume, supportTankVolume);
        }

        /// <summary>
        /// buildTime is logged in TimeSpan's default format, for example 01:02:03.
        /// </summary>
        public void SendBuildTimeInfo(int serialNumber, string title, int totalTime, int estimatedTime, TimeSpan buildTime,
                                      double firstStageSeconds, double secondStageSeconds, double partTemp, double supportTemp,
                                      double ovenTemp, uint partTankVolume, uint supportTankVolume, uint partMaterialUsed,
                                      uint partReserved, uint supportMaterialUsed, uint supportReserved)
        {
            Write("SendBuildTimeInfo", serialNumber, title, totalTime, estimatedTime, buildTime, firstStageSeconds,
                  secondStageSeconds, partTemp, supportTemp, ovenTemp, partTankVolume, supportTankVolume,
                  partMaterialUsed, partReserved, supportMaterialUsed, supportReserved);
        }

        public void SendBuildMessage(string message, int layer, int toolpath)
        {
            Write("SendBuildMessage", message, layer, toolpath);
        }

        public void SendUserPause(int layer, int toolpath)
        {
            Write("SendUserPause", layer, toolpath);
        }

        /// <summary>
        /// With no values the line is the name plus a trailing space, "SendUserResume ".
        /// </summary>
        public void SendUserResume()
        {
            Write("SendUserResume");
        }

        public void SendError(string message, string code)
        {
            Write("SendError", message, code);
        }

        public void SendWarning(string message, string code)
        {
            Write("SendWarning", message, code);
        }

        /// <summary>
        /// MaterialConfigured and MaterialRemoved log the same four fields, so only the leading
        /// name tells their lines apart.
        /// </summary>
        public void MaterialConfigured(string hardwareCode, double volume, int bay, string tipSize)
        {
            Write("MaterialConfigured", hardwareCode, volume, bay, tipSize);
        }

        public void MaterialRemoved(string hardwareCode, double volume, int bay, string tipSize)
        {
            Write("MaterialRemoved", hardwareCode, volume, bay, tipSize);
        }

        /// <summary>
        /// Values use their default ToString, so doubles follow the current culture's decimal
        /// separator. For example, Write("SendUserPause", 12, 3) logs "SendUserPause 12 3".
        /// </summary>
        private static void Write(string name, params object[] values)
        {
            Log.Write(Log.Category.eInfo, String.Concat(name, " ", String.Join(" ", values)));
        }
    }
}
