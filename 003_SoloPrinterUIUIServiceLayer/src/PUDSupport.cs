/*
 * Connects the control panel to the modeler trace and job-log services. It sets up tracing in the
 * product folder, records modelers, starts the update program, writes modeler info records and
 * pulls a modeler's job log on a background thread. AddModeler and CheckJobLog both go through
 * GetJobLogThread, which keeps one job-log thread in jobLogThread. That thread runs GetJobLog,
 * which waits, copies the log to a temporary file, hands it to MSTrace.ParseJobLog and deletes the
 * file. Most methods catch and trace exceptions rather than throw them.
 */
using ModelServerTypes;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using SoloCommon;
using DbgSupport;
using System.Globalization;

namespace Solo.PrinterUI.UIServiceLayer
{
    public class PUDSupport
    {
        /// <summary>
        /// Handle to the job-log thread. GetJobLogThread reads it so it does not start a second
        /// thread while one is running.
        /// </summary>
        Thread jobLogThread = null;
        /// <summary>
        /// Folder for trace output and the modeler list. It stays null if reading
        /// SoloConstants.SoloProductFolder throws in the constructor.
        /// </summary>
        string soloPUDFolder;
      
        public PUDSupport()
        {
            try
            {
                soloPUDFolder = SoloConstants.SoloProductFolder;                  
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("** Solo Control Panel PUDSupport constructor: {0}", e.Message));
            }
        }
        
        // write trace file with solo folder!
        public void DbgInit()
        {
            try
            {
                // Tracing is set up for the assembly that called DbgInit, with output in the
                // product folder, before the modeler list is read from that same folder.
                MSTrace.DbgInit(Assembly.GetCallingAssembly(), 0F, 0F, soloPUDFolder, false, 0, 1);

                PHModelerFile.ReadPhoneHomeModelerList(soloPUDFolder);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(String.Format("** Solo Control Panel DbgInit: {0}", e.Message));
            }
        }


        /// <summary>
        /// Invoke the check for updates program
        /// </summary>
        public void DoCheckForUpdates()
        {
            // Starts the updater from the check-for-updates folder with "/silent /NOFOCUS" and
            // does not wait for it. A missing folder or executable only produces a trace line.
            try
            {
                StringBuilder fileSpec = new StringBuilder();
                fileSpec.Append(SoloConstants.SoloCheckForUpdatesFolder);
                fileSpec.Append(String.Format(@"\{0}", "MojoUpdater.exe"));

                string args = "/silent /NOFOCUS";
                Process.Start(fileSpec.ToString(), args);
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("** Solo Control Panel DoCheckForUpdates: {0}", e.Message));
            }
        }

        /////////////////////////////////////////////////////////////////////////////
        // WriteModelerInfo: The modeler's name (encrypted), version number, and
        //   timestamps for Run and Build Odometers are written to the trace
        //   folder given.
        public void WriteModelerInfo(string folderToUse, String modelerName, String version,
                                            DateTime odometerTimestamp,
                                            TimeSpan runOdometer, TimeSpan buildOdometer)
        {
            try
            {
                // Invariant culture gives the same timestamp and second counts on every machine
                // locale; for example, a 90-minute run odometer becomes "5400".
                string timeFormat = odometerTimestamp.ToString(CultureInfo.InvariantCulture);
                string runSecs = runOdometer.TotalSeconds.ToString(CultureInfo.InvariantCulture);
                string buildSecs = buildOdometer.TotalSeconds.ToString(CultureInfo.InvariantCulture);

                // If encryption throws, the plain name stays in this variable, so the record is
                // still written.
                string encryptedModelerName = modelerName;
                try
                {
                    encryptedModelerName = DbgEncrypt.Encrypt(modelerName, true);
                }
                catch (Exception encEx)
                {
                    System.Diagnostics.Trace.WriteLine(String.Format("** Solo Control Panel WriteModelerInfo Encrypt attempt: {0}", encEx.Message));
                }

                StringBuilder sb = new StringBuilder();
                // The record is one '|'-separated line: encrypted name, "solo", version, a fixed
                // field, an empty field, timestamp, run seconds and build seconds, followed by
                // empty trailing fields.
                sb.AppendFormat("{0}|{1}|{2}|2||{3}|{4}|{5}||||",
                                encryptedModelerName, "solo", version, timeFormat, runSecs, buildSecs);

                MSTrace.Dbg6(folderToUse, sb.ToString());
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("** Solo Control Panel WriteModelerInfo: {0}", e.Message));
            }
        }


        /// <summary>
        /// Asks the modeler list whether a job log is pending and, if the returned entry has a
        /// name, starts fetching it. An empty name means there is no usable entry. There is no try
        /// here, so exceptions from the list reach the caller.
        /// </summary>
        public void CheckJobLog()
        {
            if (PHModelerFile.NeedAPendingJobLog())
            {
                PHModelerHWM pendingPHModeler = PHModelerFile.GetModelerWithPendingJobLog();
                if (!pendingPHModeler.ModelerName.Equals(""))
                {
                    GetJobLogThread(pendingPHModeler.ModelerName, pendingPHModeler.ModelerIP);
                }
            }
            else
            {
                Trace.WriteLine("** Solo Control Panel - Found no pending job log");
            }
        }

        
        /// <summary>
        /// Records the modeler, passing its name twice. If a job log is needed, the modeler is
        /// marked pending in the product folder, and a fetch starts unless MSTrace is already
        /// parsing a job log.
        /// </summary>
        public void AddModeler(string modelerName, string ip)
        {
            try
            {
                PHModelerFile.AddPhoneHomeModelerListEntry(modelerName, modelerName, "solo", ip, "", "", "");
                if (PHModelerFile.NeedJobLog(modelerName))
                {
                    PHModelerFile.PendingJobLog(modelerName, soloPUDFolder);
                    if (!MSTrace.CurrentlyParsingJobLog)
                    {
                        GetJobLogThread(modelerName, ip);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("** Solo Control Panel PUDSupport AddModeler: {0}", e.Message));
            }
        }


        public void GetJobLogThread(string modelerName, string modelerIP)
        {
            try
            {
                // The Modeler handed to the thread reuses the name as the serial number and sets
                // the model to "solo".
                Modeler m = new Modeler();
                m.Name = modelerName;
                m.IPAddress = modelerIP;
                m.SerialNumber = modelerName;
                m.Model = "solo";
                
                // While a thread is running, this call returns without starting another, so a
                // request made during a fetch is dropped. A finished thread is cleared before the
                // new one is created.
                if (jobLogThread != null)
                {
                    if (jobLogThread.IsAlive)
                    {
                        // Try not to get into some race conditions
                        return;
                    }
                    else
                    {
                        jobLogThread.Abort();
                        jobLogThread = null;
                    }
                }

                    jobLogThread = new Thread(GetJobLog);
                    // As a background thread it does not keep the process alive at exit, and
                    // below-normal priority gives it less CPU than normal threads.
                    jobLogThread.IsBackground = true;
                    jobLogThread.Priority = ThreadPriority.BelowNormal;
                    jobLogThread.Start(m);
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("** Solo Control Panel: GetJogLogThread: {0}", e.Message));
            }
        }

        /// <summary>
        /// Aborts the job-log thread if it is still running, for example during its one-minute
        /// wait. Does nothing when no thread was started.
        /// </summary>
        public void TerminateJobLogThread()
        {
            try
            {
                if (jobLogThread != null && jobLogThread.IsAlive)
                {
                    jobLogThread.Abort();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("** Solo Control Panel: TerminateJogLogThread: {0}", e.Message));
            }
        }

        
        /// <summary>
        /// Thread body started by GetJobLogThread with a Modeler as its argument. Any other
        /// argument type throws inside the try and is only traced.
        /// </summary>
        public void GetJobLog(Object objModeler)
        {         
            // 60000 ms is one minute of waiting before the copy.
            int iSLEEP_METRIC_MILLISEC = 60000;
            string tmpFileName = "";

            try
            {
                Modeler modelerWithPendingJobLog = (Modeler)objModeler;
                string modelerName = modelerWithPendingJobLog.Name;

                // Wait for the last joblog write to be completed on the Modeler
                Thread.Sleep(iSLEEP_METRIC_MILLISEC);

                // Both conditions are checked again after the wait, because the list or the
                // parsing state may have changed meanwhile. If either fails, nothing is copied.
                if (PHModelerFile.NeedJobLog(modelerName) &&
                    !MSTrace.CurrentlyParsingJobLog)
                {
                    StringBuilder fnameBldr = new StringBuilder();                                                                       
                    // The temporary copy is "<product folder>\<modelerName>.joblog", for example
                    // "...\M1.joblog" for modeler "M1".
                    fnameBldr.Append(string.Format(@"{0}\{1}.joblog", SoloConstants.SoloProductFolder, modelerName));
                    tmpFileName = fnameBldr.ToString();

                    JobLog.Instance.Copy(tmpFileName);

                    FileInfo fi = new FileInfo(tmpFileName);
                    string directoryPath = fi.DirectoryName;
                    string fileName = fi.Name;
                    // ParseJobLog receives the folder together with the full temporary path, not
                    // just the file name.
                    fileName = tmpFileName;
                    // Parsing state is checked once more just before the call. If a parse started
                    // during the copy, this file is not parsed and a trace line is written.
                    if (!MSTrace.CurrentlyParsingJobLog)
                    {
                        MSTrace.ParseJobLog(modelerName, directoryPath, fileName);
                    }
                    else
                    {
                        System.Diagnostics.Trace.WriteLine(String.Format("Solo Control Panel: GetJobLog failed to get file: [{0}]", tmpFileName));
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("Solo Control Panel: ** Excep in GetJobLog: [{0}]", e.ToString()));
            }
            finally
            {
                // The temporary copy is deleted whether parsing succeeded, was skipped or threw.
                // When the checks failed, the name is still empty, File.Exists is false and
                // nothing is deleted.
                if (File.Exists(tmpFileName))
                {
                    File.Delete(tmpFileName);
                }
            }
        }
    }
}
