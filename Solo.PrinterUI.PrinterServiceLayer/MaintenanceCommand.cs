using System.ServiceModel;

namespace Solo.PrinterUI.PrinterServiceLayer
{
    /// <summary>
    /// The controller's ICommand.MaintenancePurge, which the CommServer client contract does not
    /// carry. material: 0 part, 1 support (the controller's MaterialCode).
    /// </summary>
    [ServiceContract(Name = "ICommand", Namespace = "http://tempuri.org/", ConfigurationName = "SoloController.IMaintenanceCommand")]
    internal interface IMaintenanceCommand
    {
        [OperationContract(Action = "http://tempuri.org/ICommand/MaintenancePurge", ReplyAction = "http://tempuri.org/ICommand/MaintenancePurgeResponse")]
        int MaintenancePurge(int material);
    }
}
