using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using GalaSoft.MvvmLight.Messaging;
using Solo.ControlsLibrary.Controls;
using Solo.PrinterUI.PrinterUIModel;
using Solo.PrinterUI.UIServiceLayer;

namespace ControlPanel
{
    /// <summary>
    /// The main window's job selector: the pool's job files are its items, and the selected file
    /// reaches the printer view model through its pool item.
    /// </summary>
    public sealed partial class MainWindow
    {
        private JobSelector jobSelector;

        private JobSelector ucJobs
        {
            get { return jobSelector ?? (jobSelector = new JobSelector(JobsComboBox)); }
        }

        internal void ShowJobs(CMBPoolItem cmbPool)
        {
            ucJobs.JobCenter.DisplayMemberPath = "DisplayName";
            ucJobs.JobCenter.ItemsSource = cmbPool.theCMBPool.PrintableCMBs;
            if (cmbPool.LastPrintedCMBIndex >= 0)
            {
                ucJobs.JobCenter.SelectedItem = cmbPool.CMBPoolItems[cmbPool.LastPrintedCMBIndex].CMBFile;
            }
        }

        /// <summary>
        /// The pool's list changes without notice when job files come and go, so the list is read
        /// again and sorted each time it opens.
        /// </summary>
        private void IcboJobsOpened(Selector jobCenter, IEnumerable<SortDescription> sortDescriptions)
        {
            jobCenter.Items.SortDescriptions.Clear();
            foreach (SortDescription sortDescription in sortDescriptions)
            {
                jobCenter.Items.SortDescriptions.Add(sortDescription);
            }
            jobCenter.Items.Refresh();
        }

        private void IcboJobsOpenedJobSatusVisibility(Selector jobCenter, Visibility jobStatus)
        {
            foreach (object item in jobCenter.Items)
            {
                UIElement container = jobCenter.ItemContainerGenerator.ContainerFromItem(item) as UIElement;
                if (container != null && item != jobCenter.SelectedItem)
                {
                    container.Visibility = jobStatus;
                }
            }
        }

        private PrintableCMBItem IcboJobsSelectionChangedCbo(PrintableCMBFile printableCMBFile)
        {
            return App.PUDSupport.CMBPool.CMBPoolItems.FirstOrDefault(item => item.CMBFile == printableCMBFile);
        }

        private void IcboJobsSelectionChangedPR(AppPUDSupport appPud, PrintableCMBItem printableCMBItem)
        {
            appPud.PrinterItem.SelectedCMB = printableCMBItem;
        }

        private void IcboJobsSelectionChangedState(PrintableCMBItem printableCMBItem)
        {
            PreviewImage.Source = printableCMBItem != null ? printableCMBItem.ThumbnailBitmapImage : null;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Send(MainWindowOperation.ShutDown);
        }
    }
}

namespace Solo.ControlsLibrary.Controls
{
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// A window's job selector; JobCenter is the list the user picks a job from.
    /// </summary>
    public class JobSelector
    {
        public JobSelector(Selector jobCenter)
        {
            JobCenter = jobCenter;
        }

        public Selector JobCenter { get; private set; }
    }
}
