using System;

namespace SoloCommon
{
    /// <summary>
    /// Thrown by the controller's work items when an operation is not allowed in their current state.
    /// </summary>
    [Serializable]
    public class SoloException : Exception
    {
        public SoloException(string message)
            : base(message)
        {
        }
    }
}
