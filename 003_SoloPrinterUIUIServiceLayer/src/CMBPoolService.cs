using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using Solo.PrinterUI.PrinterUIModel;
using Solo.PrinterUI.UIServiceLayer.Properties;
using SoloCommon;

namespace Solo.PrinterUI.UIServiceLayer
{
	/// <summary>
	/// Keeps the live pool of job files for this machine type and watches the job folder on a
	/// background thread for files being added, removed or renamed.
	/// </summary>
	public class CMBPoolService : ICMBPoolService
	{
		private string DefaultBrowsingFolder { get; set; }

		private string CMBPoolFolder
		{
			get { return SoloConstants.SoloJobFolder; }
		}

		private Thread cmbPoolMonitorThread;
		private FileSystemWatcher fileWatcher;
		private CMBPoolItem cmbPoolItem;

		/// <summary>
		/// The folder has to exist before CMBPoolItem scans it and before the watcher is created,
		/// since a watcher on a missing folder throws.
		/// </summary>
		private void InitCMBPool()
		{
			if (!Directory.Exists(CMBPoolFolder))
				Directory.CreateDirectory(CMBPoolFolder);
			cmbPoolItem = new CMBPoolItem(CMBPoolFolder);
		}

		public CMBPoolService()
		{
			InitCMBPool();

			// It is a background thread, so it never keeps the process alive at exit.
			cmbPoolMonitorThread = new Thread(cmbPoolMonitorThreadMain);
			cmbPoolMonitorThread.IsBackground = true;
			cmbPoolMonitorThread.Name = "cmbPoolMonitor";
			cmbPoolMonitorThread.Start();
		}

		public CMBPoolItem GetCMBPool()
		{
			return cmbPoolItem;
		}

		public bool DeletePrintableCMB(PrintableCMBItem printableCMBItem)
		{
			var deleted = true; // default to success

			PrintableCMBFile printableCMBFile = printableCMBItem.CMBFile;

			string errorMessage = "";

			// The list item is removed only when the pool reports a successful delete, so a failed
			// delete leaves the job visible and the user gets a message instead.
			if (cmbPoolItem.theCMBPool.DeleteCMB(printableCMBFile, ref errorMessage))
				cmbPoolItem.CMBPoolItems.Remove(printableCMBItem);
			else
			{
				deleted = false;
				MessageBox.Show(String.Format(Resources.UnableToDelete, printableCMBFile.DisplayName, errorMessage),
				                Resources.ControlPanelPromptTitle);
			}

			return deleted;
		}

		public int CalculateNewSelectedIndex(int selectedIndex, int indexToDelete)
		{
			// calculate what the new selected item will be after 
			if ( indexToDelete == selectedIndex) // delete the selected item
			{
				// if there is another item in the list, return the index of the next item 
				// if there is not another item in the list, return -1
				if ( selectedIndex > 0)
				{
					/// select next lower item
					return selectedIndex - 1;
				}
				else  // there is only one item in the list
				{
					// return the same value if another item will be selected
					if ( cmbPoolItem.CMBPoolItems.Count > 1)
						return 1;
					else  // if no item will be selected
						return -1;
				}
			}
			return selectedIndex;
		}

		/// <summary>
		/// Returns true only when the name contains ".cmb". Example: "C:\jobs\a.cmb.gz" gives
		/// "C:\jobs\a" and ".cmb.gz". Because the test uses Contains rather than EndsWith, "a.cmbx"
		/// is also counted.
		/// </summary>
		private bool RemovedExtension(string filename, ref string filepathWOExtension, ref string removedExtension)
		{
			var hasCMBExtension = false;

			string directory = Path.GetDirectoryName(filename);
			
			if (filename.ToLower().Contains(".cmb"))  // we do this so we don't get incorrect names
			{
                hasCMBExtension = true;
				string fw = filename;
				// A ".cmb.gz" name loses two extensions, one here and one below.
				if ( filename.ToLower().Contains(".cmb.gz"))
				{
					removedExtension = ".cmb.gz";
					fw = Path.GetFileNameWithoutExtension(filename);
				}
				else
				{ 
					removedExtension = ".cmb";
				}
				fw = Path.GetFileNameWithoutExtension(fw);
				var sb = new StringBuilder(directory);
				sb.Append("\\");
				sb.Append(fw);
				filepathWOExtension = sb.ToString();
			}
			else
			{
				filepathWOExtension = filename;
				removedExtension = "";
			}

			return hasCMBExtension;
		}

		/// <summary>
		/// Accepts a file only when its header's machine type is "solo", ignoring case and
		/// surrounding spaces. On failure, outputString holds the exception message or the foreign
		/// machine type.
		/// </summary>
		private bool VerifySoloCMB(string filePath, out string outputString)
		{
			string machineType;
			try
			{
				CmbHeaderInfo cmbHeader = new CmbHeaderInfo(filePath);
				machineType = cmbHeader.MachineType;
			}
			catch (Exception e)
			{
				outputString = e.Message;
				return false;
			}

			if (machineType.ToLower().Trim().Equals("solo"))  // Solo machine type only
			{
				outputString = "";
				return true;
			}
			else
			{
				outputString = machineType;
				return false;
			}
		}

		/// <summary>
		/// When the destination already exists, it tries "name_1.ext" through "name_99.ext" and
		/// rewrites destination to the first free one. It returns false when all 99 are taken.
		/// </summary>
		private bool OkToCopy(ref string destination)
		{
			var okToCopy = true;

			if ( File.Exists(destination))
			{
				var count = 1;
				StringBuilder  sb;
				string name = destination;
				string extension = "";
				RemovedExtension(destination, ref name, ref extension);
			
				while (count < 100)
				{
					sb = new StringBuilder(name);
					sb.Append(string.Format("_{0}", count));
					sb.Append(extension);
					if (File.Exists(sb.ToString()))
					{
						count++;
					}
					else
					{
						destination = sb.ToString();
						return true;
					}
				}
				return false;
			}
			return okToCopy;
		}

		private void cmbPoolMonitorThreadMain()
		{
			// monitor the CMB pool folder
			fileWatcher = new FileSystemWatcher(CMBPoolFolder, "*.cmb*");

			// add a new one to the pool
			fileWatcher.Created += OnCreated;
			// remove it from the pool
			fileWatcher.Deleted += OnDeleted;
			// A rename can move a file into or out of the "*.cmb*" pattern, so OnRenamed sorts out
			// which of those happened.
			fileWatcher.Renamed += OnRenamed;
			// This method returns right after enabling events. The watcher then raises its events
			// on thread-pool threads, not on this thread.
			fileWatcher.EnableRaisingEvents = true;

		}

		/// <summary>
		/// Polls up to 10 times, 500 ms apart (about 5 s at most), until the file can be opened for
		/// reading, so a file still being written is not read too early. It returns quietly when
		/// the retries run out, and the header check then decides.
		/// </summary>
		private void WaitReady(string fileName)
		{
			int retries = 0;
			const int maxRetries= 10;
			while ( retries < maxRetries)
			{
				try
				{
					using ( Stream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
					{
						if ((stream != null))
						{
							Trace.WriteLine(string.Format("Output file {0} ready.", fileName));
							break;
						}
					}
				}
				catch (FileNotFoundException ex)
				{
					// not done yet
					Trace.WriteLine(string.Format("Output file {0} not yet ready ({1})", fileName, ex.Message));
				}
				catch (IOException ex)
				{
					// not done yet
					Trace.WriteLine(string.Format("Output file {0} not yet ready ({1})", fileName, ex.Message));
				}
				catch (UnauthorizedAccessException ex)
				{
					// not done yet
					Trace.WriteLine(string.Format("Output file {0} not yet ready ({1})", fileName, ex.Message));
				}
				retries++;
				Thread.Sleep(500);
			}
		}

		private void NewFileDetected(string newFilename)
		{
			try
			{
				// A Created event fires as soon as the file appears, often before the writer has
				// finished with it.
				WaitReady(newFilename);
				string machineType;
				if (VerifySoloCMB(newFilename, out machineType))
				{
					// The lists are read on the UI thread, so they change only there.
					PrintableCMBFile printableCMBFile = new PrintableCMBFile(newFilename);
					Application.Current.Dispatcher.Invoke(new Action(() => cmbPoolItem.AddCMB(printableCMBFile)));
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(string.Format("Exception trying to check newly detected cmb file: {0}; message: {1}", newFilename, ex.Message));
			}
		}

		private void ExistingFileDeleted(string oldFilename)
		{
			try
			{
				Application.Current.Dispatcher.Invoke(new Action(() => cmbPoolItem.RemoveCMB(oldFilename)));
			}
			catch (Exception ex)
			{
				Trace.WriteLine(string.Format("Exception trying to delete cmb file: {0}; message: {1}", oldFilename, ex.Message));
			}
		}

		private void OnCreated(object sender, FileSystemEventArgs e)
		{
			NewFileDetected(e.FullPath);
		}

		private void OnDeleted(object sender, FileSystemEventArgs e)
		{
			ExistingFileDeleted(e.FullPath);
		}

		private void OnRenamed(object sender, RenamedEventArgs e)
		{
			// Names are upper-cased so the extension tests below ignore case.
			var oldFilename = Path.GetFileName(e.OldFullPath).ToUpper();
			var filename = Path.GetFileName(e.FullPath).ToUpper();

			if (oldFilename.EndsWith(".CMB") || oldFilename.EndsWith(".CMB.GZ"))
			{
				// the old file was a cmb file, so look to see if the name changed
				if (filename.EndsWith(".CMB") || filename.EndsWith(".CMB.GZ"))
				{
					// A rename between two job names is handled as a removal of the old path
					// followed by an add of the new one.
					ExistingFileDeleted(e.OldFullPath);
					NewFileDetected(e.FullPath);
				}
                else 
				{
					ExistingFileDeleted(e.OldFullPath);
				}
			}
			else // the old file was not a cmb file, so this changed file may have been a conversion, i.e. someone has copied a cmb file to our pool
			{
				if (filename.EndsWith(".CMB") || filename.EndsWith(".CMB.GZ"))
				{
					NewFileDetected(e.FullPath);
				}
			}
		}

		~CMBPoolService()
		{
			if (cmbPoolMonitorThread != null)
			{
				if (cmbPoolMonitorThread.IsAlive)
				{
				}
			}
		}
	}
}
