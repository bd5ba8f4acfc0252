namespace App.Shared {
    public sealed partial class CommWindowsService
    {
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            this.ServiceName = "CommServer";
        } // Sub
    } // Class
} // Namespace
