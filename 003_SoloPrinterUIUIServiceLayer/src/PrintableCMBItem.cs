/*
 * Wraps a PrintableCMBFile for display, turning its durations, material amounts, dates and
 * thumbnail bytes into culture-aware labels and an image that a bound view reads through
 * properties. It listens to the unit settings from construction until Dispose or finalization.
 * When the unit system changes, it raises PropertyChanged for the material labels so bindings
 * re-read them. Setting the printer's remaining model or support material raises a notice for the
 * matching warning icon, which appears only when the file's estimate exceeds what remains. Many
 * labels fall back to an empty string or zero when no file is wrapped.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Solo.PrinterUI.PrinterUIModel;
using Solo.PrinterUI.UIServiceLayer.Properties;
using System.Text;

namespace Solo.PrinterUI.UIServiceLayer
{
    /// <summary>
    /// This class acts as a wrapper around the PrintableCMBFile. It preps
    /// the data in the PrintableCMBFile so it is nicely formatted and culture
    /// aware and provides convenience methods to help clients get and use the 
    /// data in the PrintableCMBFile.
    /// </summary>
    public class PrintableCMBItem : IEquatable<PrintableCMBItem>, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Wrapped file, which may be null. NameLabel, FilePathLabel, StartTimeLabel,
        /// TimeRemainingLabel, BuildStatusLabel and Equals read it without a check and need a file.
        /// </summary>
        private PrintableCMBFile printableCMBFile;

        // used to check if we should show that the current part would use too much model or support material
        private double printerModelMaterialRemaining;
        /// <summary>
        /// Both remaining amounts start at zero, so a file with any positive estimate shows its
        /// warning icon until a printer value is set.
        /// </summary>
        private double printerSupportMaterialRemaining;

        // icon to show if the job would use too much model or support material
        private ImageSource insufficientMaterialIcon;

        // icon location (used for both model and support materials)
        private Uri imageFolderLocation; 

        public PrintableCMBItem(PrintableCMBFile cmbFile)
        {
            printableCMBFile = cmbFile;
            // The unit settings object holds a reference to this item through this handler until
            // Dispose removes it.
            UnitUtil.GetUnits.PropertyChanged += new PropertyChangedEventHandler(Units_PropertyChanged);
        }

        public void Dispose()
        {
            dispose();
            // The finalizer is skipped because the handler has already been removed.
            GC.SuppressFinalize(this);
        }

        private void dispose()
        {
            // A new delegate still removes the earlier subscription, because delegates for the
            // same target and method compare equal.
            UnitUtil.GetUnits.PropertyChanged -= new PropertyChangedEventHandler(Units_PropertyChanged);
        }

        /// <summary>
        /// Unsubscribes items that were never disposed.
        /// </summary>
        ~PrintableCMBItem()
        {
            dispose();
        }

        public PrintableCMBFile CMBFile
        {
            get
            {
                return printableCMBFile;
            }

            private set
            {
            }
        }

        public string NameLabel
        {
            get
            {
                return printableCMBFile.DisplayName;
            }
        }

        public string FilePathLabel
        {
            get
            {
                return printableCMBFile.CMBFilePath;
            }
        }

        public string UserLabel
        {
            get
            {
                // With no file, the label is just the resource prefix.
                return string.Format("{0}{1}", Resources.User, printableCMBFile!=null?printableCMBFile.User:"");
            }
        }

        public string DurationEstimateLabel                          
        {
            get
            {
                if (printableCMBFile != null)
                {
                    StringBuilder prefixHours = new StringBuilder();
                    
                    // Whole days are written before "h:mm" because "h" shows only the hours within
                    // a day. 2 days 3 h 7 min gives "2 <Days> 3:07", 1 day 45 min gives "1 <Day>
                    // 0:45", and under a day only "3:07" is shown.
                    if (printableCMBFile.DurationEstimate.Days > 1)
                    {
                        prefixHours.Append(string.Format("{0} {1} ", printableCMBFile.DurationEstimate.Days, Resources.Days));
                    }
                    else if (printableCMBFile.DurationEstimate.Days > 0)
                    {
                        prefixHours.Append(string.Format("{0} {1} ", printableCMBFile.DurationEstimate.Days, Resources.Day));
                    }
                    prefixHours.Append(printableCMBFile.DurationEstimate.ToString(@"h\:mm"));

                    return string.Format("{0}{1}", Resources.EstimatedDuration, prefixHours.ToString());
                }

                return "";
            }
        }

        public double PartMaterialEstimate
        {
            get
            {
                return printableCMBFile != null ? printableCMBFile.PartMaterialEstimate : 0;
            }
        }

        public double PrinterModelMaterialRemaining
        {
            get
            {
                return printerModelMaterialRemaining;
            }
            set
            {
                // Notifies only on a real change; the support setter below notifies on every
                // assignment.
                if (printerModelMaterialRemaining != value)
                {
                    printerModelMaterialRemaining = value;
                    RaisePropertyChanged("InsufficientModelMaterialIcon");
                }
            }
        }

        public double PrinterSupportMaterialRemaining
        {
            get
            {
                return printerSupportMaterialRemaining;
            }
            set
            {
                printerSupportMaterialRemaining = value;
                RaisePropertyChanged("InsufficientSupportMaterialIcon");
            }
        }

        public ImageSource InsufficientModelMaterialIcon
        {
            get
            {
                // An estimate of 120 against 100 remaining returns the warning image. 80 against
                // 100, or equal values, return null, so no icon is shown.
                if (PartMaterialEstimate > PrinterModelMaterialRemaining)
                {
                    // Loaded once and shared with the support icon, since both show the same
                    // warning image.
                    if (insufficientMaterialIcon == null)
                    {
                        // The image is looked up relative to the application base folder, under
                        // StatusIcons\soloWarning.png.
                        insufficientMaterialIcon = BitmapFrame.Create(new Uri(ImageFolderLocation, @"StatusIcons\soloWarning.png"));
                    }
                    return insufficientMaterialIcon;
                }
                else
                {
                    return null;
                }
            }
        }

        public ImageSource InsufficientSupportMaterialIcon
        {
            get
            {
                if (SupportMaterialEstimate > PrinterSupportMaterialRemaining)
                {
                    if (insufficientMaterialIcon == null)
                    {
                        insufficientMaterialIcon = BitmapFrame.Create(new Uri(ImageFolderLocation, @"StatusIcons\soloWarning.png"));
                    }
                    return insufficientMaterialIcon;
                }
                else
                {
                    return null;
                }
            }
        }

        public string TTInsufficientMaterial
        {
            get
            {
                return Resources.TTMaterialYellow;
            }
        }

        private Uri ImageFolderLocation
        {
            get
            { 
                if (imageFolderLocation == null)
                {
                    imageFolderLocation = new Uri(AppDomain.CurrentDomain.BaseDirectory);
                }
                return imageFolderLocation;
            }
        }

        public string PartMaterialEstimateLabel
        {
            get
            {
                if (printableCMBFile != null)
                {
                    
                    StringBuilder prefixPartMaterial = new StringBuilder(Resources.EstimatedPartMaterial);
                    // "0.##" keeps at most two decimals and drops trailing zeros: 12.3456 shows
                    // "12.35" and 12.5 shows "12.5". The amount and its unit text come from the
                    // unit settings, so they follow the selected unit system.
                    prefixPartMaterial.AppendFormat("{0:0.##} {1}", UnitUtil.GetUnits.VolumeAmount(printableCMBFile.PartMaterialEstimate), UnitUtil.GetUnits.VolumeUnits);

                    return prefixPartMaterial.ToString();
                }

                return "";
            }

        }

        public double SupportMaterialEstimate
        {
            get
            {
                return printableCMBFile != null ? printableCMBFile.SupportMaterialEstimate : 0;
            }
        }

        public string SupportMaterialEstimateLabel
        {
            get
            {
                if (printableCMBFile != null)
                {
                    StringBuilder prefixSupportMaterial = new StringBuilder(Resources.EstimatedSupportMaterial);
                    prefixSupportMaterial.AppendFormat("{0:0.##} {1}", UnitUtil.GetUnits.VolumeAmount(printableCMBFile.SupportMaterialEstimate), UnitUtil.GetUnits.VolumeUnits);
                    return prefixSupportMaterial.ToString();
                }

                return "";
            }
        }

        public string CreatedDateLabel
        {
            get
            {
                if (printableCMBFile != null)
                {
                    StringBuilder prefixCreated = new StringBuilder(Resources.FileCreated);
                    prefixCreated.Append(": ");
                    // "g" gives the current culture's short date plus short time.
                    prefixCreated.AppendFormat(printableCMBFile.CreatedDate.ToString("g"));
                    return prefixCreated.ToString();
                }
                
                return "";
            }
        }

        public string CreatedMenuLabel
        {
            get 
            {
                return Resources.FileCreated;
            }
        }

        public string SubmittedDateLabel
        {
            get 
            {
                if (printableCMBFile != null)
                {
                    StringBuilder prefixSubmitted = new StringBuilder(Resources.FileReceived);
                    // Unlike the created label, no ": " is added after the prefix.
                    prefixSubmitted.Append(printableCMBFile.ReceivedDate.ToString("g"));
                    return prefixSubmitted.ToString();
                }

                return "";
            }
        }

        public BitmapSource Image
        {
            get
            {
                return ThumbnailBitmapImage;
            }
        }

        /// <summary>
        /// The buffer is read as a square Pbgra32 image with 4 bytes per pixel. 65536 bytes give
        /// 16384 pixels, so w = h = 128 and the stride is 512. A length that is not a perfect
        /// square uses the largest square that fits. A null file, null bytes or too small a buffer
        /// makes a call throw, and the getter returns null.
        /// </summary>
        public BitmapSource ThumbnailBitmapImage
        {
            get
            {
                try
                {
                    Int32 bufLen = printableCMBFile.ThumbnailBytes.Length;
                    // At 192 dpi, twice WPF's 96-unit inch, the image is drawn at half its pixel
                    // size: 128 pixels become 64 units.
                    Double dpiX = 192;
                    Double dpiY = 192;
                    int bytesPerPixelPbgra32 = PixelFormats.Pbgra32.BitsPerPixel / 8;
                    int w = (int)Math.Sqrt((double)bufLen / bytesPerPixelPbgra32);
                    int h = w;
                    int stride = bytesPerPixelPbgra32 * w;

                    BitmapSource myBms = BitmapSource.Create(w, h, dpiX, dpiY, PixelFormats.Pbgra32, null, printableCMBFile.ThumbnailBytes, stride);
                    
                    return myBms;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public string SelectPartLabel
        {
            get
            {
                return Resources.SelectPartLabel;
            }
        }

        public string CancelLabel
        {
            get
            {
                return Resources.Cancel;
            }
        }

        public string DeleteThisPartLabel
        {
            get
            {
                return Resources.DeleteThisPart;
            }
        }

        public string StartTimeLabel
        {
            get
            {
                return printableCMBFile.StartTime.ToString();
            }
        }

        public string TimeRemainingLabel
        {
            get
            {
                return printableCMBFile.TimeRemaining.ToString();
            }
        }

        public string TimeBuildingLabel
        {
            get
            {
                if (printableCMBFile != null)
                {
                    string hourMin = printableCMBFile.Duration.ToString(@"h\:mm");
                    // "h" drops whole days, so they are written before it.
                    if (printableCMBFile.Duration.Days > 0)
                        hourMin = string.Format("{0} {1} {2}", printableCMBFile.Duration.Days, printableCMBFile.Duration.Days > 1 ? Resources.Days : Resources.Day, hourMin);
                    // Example: 1 day 2 h 5 min gives "<ActualDuration> 1 <Day> 2:05".
                    return string.Format("{0} {1}", Resources.ActualDuration, hourMin);
                }
                return "";
            }
        }

        public string PartMaterialRemainingLabel
        {
            get
            {
                // Raw number from the default ToString, with no unit conversion, unlike the used
                // and estimate labels.
                return printableCMBFile != null ? printableCMBFile.PartMaterialRemaining.ToString() : "";
            }
        }

        public string PartMaterialUsedLabel
        {
            get
            {
                if (printableCMBFile != null)
                {
                    StringBuilder prefixPartMaterial = new StringBuilder(Resources.PartMaterialUsed);
                    prefixPartMaterial.AppendFormat("{0:0.##} {1}", UnitUtil.GetUnits.VolumeAmount(printableCMBFile.PartMaterialUsed), UnitUtil.GetUnits.VolumeUnits);

                    return prefixPartMaterial.ToString();
                }

                return "";
            }
        }

        public string SupportMaterialRemainingLabel
        {
            get
            {
                return printableCMBFile != null ? printableCMBFile.SupportMaterialRemaining.ToString() : "";
            }
        }

        public string SupportMaterialUsedLabel
        {
            get
            {
                if (printableCMBFile != null)
                {
                    StringBuilder prefixSupportMaterial = new StringBuilder(Resources.SupportMaterialUsed);
                    prefixSupportMaterial.AppendFormat("{0:0.##} {1}", UnitUtil.GetUnits.VolumeAmount(printableCMBFile.SupportMaterialUsed), UnitUtil.GetUnits.VolumeUnits);
                    return prefixSupportMaterial.ToString();
                }
                return "";
            }
        }

        public string BuildStatusLabel
        {
            get
            {
                return printableCMBFile.BuildStatus.ToString();
            }
        }

        public bool Equals(PrintableCMBItem printableCMBItem)
        {
            // Items are equal when their wrapped files are equal; the argument must not be null.
            return this.printableCMBFile.Equals(printableCMBItem.printableCMBFile);                
        }

        private void RaisePropertyChanged(String propName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propName));
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Raises the event only when a handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Updates units labels whenever the Unit System has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Units_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a unit system change refreshes labels, and other settings changes are ignored.
            // The six names must match the property names exactly, or bindings are not told to
            // re-read them.
            if (e.PropertyName.Equals("CurrentUnitSystem"))
            {
                RaisePropertyChanged("PartMaterialEstimateLabel");
                RaisePropertyChanged("PartMaterialRemainingLabel");
                RaisePropertyChanged("PartMaterialUsedLabel");
                RaisePropertyChanged("SupportMaterialEstimateLabel");
                RaisePropertyChanged("SupportMaterialRemainingLabel");
                RaisePropertyChanged("SupportMaterialUsedLabel");
            }
        }
    }
}
