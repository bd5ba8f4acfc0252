using System;

namespace SoloCommon
{
    /// <summary>
    /// Thrown by CMBReader when the job file does not exist.
    /// </summary>
    [Serializable]
    public class CMBNotFoundException : Exception
    {
        public CMBNotFoundException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Thrown by CMBReader when the job file cannot be read or is not in the CMB form.
    /// </summary>
    [Serializable]
    public class CMBReadException : Exception
    {
        public CMBReadException(string message)
            : base(message)
        {
        }

        public CMBReadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Thrown by CMBReader when the file's format version is not the one it reads.
    /// </summary>
    [Serializable]
    public class CMBInvalidVersionException : Exception
    {
        public CMBInvalidVersionException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Thrown when a readable CMB file was not made for this printer (its MojoVersion header does
    /// not match).
    /// </summary>
    [Serializable]
    public class CMBNotMojoException : Exception
    {
        public CMBNotMojoException(string message)
            : base(message)
        {
        }
    }
}
