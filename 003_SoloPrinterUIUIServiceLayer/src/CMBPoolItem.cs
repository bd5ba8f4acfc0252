/*
 * Keeps a UI-bindable list of printable CMB items that mirrors a CMBPool built from one folder.
 * The constructor calls Init, which rebuilds the pool and the list, loads the last-printed record
 * through LastCMBInfoFile and notes which item matches it. AddCMB and RemoveCMB change the pool
 * and the list together. Each change raises PropertyChanged for CMBPoolItems so a bound view
 * re-reads the list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Solo.PrinterUI.PrinterUIModel;

namespace Solo.PrinterUI.UIServiceLayer
{
	public class CMBPoolItem : INotifyPropertyChanged
	{
		private string CMBPoolFolder { get; set; }
		private LastCMBInfo LastPrintedCMB { get; set; }
		public int LastPrintedCMBIndex { get; set; }

		private List<PrintableCMBItem> cmbPoolItems = new List<PrintableCMBItem>();
		private CMBPool cmbPool;

		public CMBPool theCMBPool
		{
			get { return cmbPool; }
		}

		public List<PrintableCMBItem> CMBPoolItems
		{
			get { return cmbPoolItems; }
		}

		public CMBPoolItem(string cmbPoolFolder)
		{
			// -1 means no item matched the last-printed record; Init assigns this only on a match,
			// so otherwise it keeps its earlier value.
			LastPrintedCMBIndex = -1; // none
			CMBPoolFolder = cmbPoolFolder;
			Init();
		}

		public void Init()
		{
			cmbPool = new CMBPool(CMBPoolFolder);
			if ( cmbPoolItems.Count > 0)
				cmbPoolItems.Clear();

			// The record must be read before the loop below, because MatchesCMBItem compares
			// against whatever was last loaded.
			LastCMBInfoFile.ReadLastCMBInfoFile();

			LastPrintedCMB = LastCMBInfoFile.GetLastCMBInfo;

			// add a new printable CMB file item for each printable CMB file
			foreach ( PrintableCMBFile printableCMBFile in cmbPool.PrintableCMBs)
			{
				var item = new PrintableCMBItem(printableCMBFile);
				cmbPoolItems.Add(item);

				if (LastCMBInfoFile.MatchesCMBItem(item))
					LastPrintedCMBIndex = cmbPoolItems.IndexOf(item);
		   }

			// signal the UI element associated with the CMB pool that there is new CMB info
			RaisePropertyChanged("CMBPoolItems");
		}

		public void AddCMB(PrintableCMBFile printableCMBFile)
		{
			var printableCMBItem = new PrintableCMBItem(printableCMBFile);
			cmbPool.AddCMB(printableCMBFile);
			cmbPoolItems.Add(printableCMBItem);

			// signal the UI element associated with the CMB pool that there is new CMB info
			RaisePropertyChanged("CMBPoolItems");
		}

		public void RemoveCMB(string removedFilename)
		{
			var updated = false;
			try 
			{
				foreach(PrintableCMBItem printableCMBItem in cmbPoolItems)
				{
					if (updated)
						break;
					// Paths are compared after trimming and upper-casing, so a path that differs
					// only in case or surrounding spaces still matches.
					if (printableCMBItem.CMBFile.CMBFilePath.Trim().ToUpper().Equals(removedFilename.Trim().ToUpper()))
					{
						cmbPoolItems.Remove(printableCMBItem);
						cmbPool.RemoveCMB(printableCMBItem.CMBFile); // can throw an exception
						updated = true;
						// Leaving the loop right after Remove is required: the next step of a
						// foreach over a changed List throws InvalidOperationException.
						break;
					}
				}
			}
			catch (System.Exception e) 
			{
				System.Diagnostics.Trace.WriteLine(string.Format("** MojoControlPanel, CMBPool, RemoveCMBItem: {0}; exception: {1}", removedFilename, e.Message));
			}
			if (updated)
				RaisePropertyChanged("CMBPoolItems");
		}

		#region Property Changed
		private void RaisePropertyChanged(string propName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propName));
		}

		public event PropertyChangedEventHandler PropertyChanged;
		public void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}

		#endregion

	}
}
