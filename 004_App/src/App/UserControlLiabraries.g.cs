    #pragma warning disable 1591

namespace ControlPanel {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    
    
    /// <summary>
    /// AboutWindow
    /// </summary>
    public sealed partial class AboutWindow : System.Windows.Window {
        public AboutWindow() {
            // InitializeComponent
            this.InitializeComponent();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e) {
            this.Hide();
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e) {
            Process.Start(new ProcessStartInfo(e.Uri.ToString()));
            e.Handled = true;
        }
    }
}
#pragma warning restore 1591
