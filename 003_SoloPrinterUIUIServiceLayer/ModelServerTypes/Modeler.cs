namespace ModelServerTypes
{
    /// <summary>
    /// A modeler (printer) whose job log is fetched.
    /// </summary>
    public class Modeler
    {
        public string Name { get; set; }
        public string IPAddress { get; set; }
        public string SerialNumber { get; set; }
        public string Model { get; set; }
    }

    /// <summary>
    /// A modeler on the phone-home list with a pending job log: its name and address.
    /// </summary>
    public class PHModelerHWM
    {
        public string ModelerName { get; set; }
        public string ModelerIP { get; set; }
    }
}
