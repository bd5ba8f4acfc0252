using System.Collections.Generic;
using SoloController;

namespace App
{
    /// <summary>
    /// This class holds the table of the known errors, shared by all
    /// instances.
    /// </summary>
    public sealed partial class ErrorCatalog : IErrorCatalog
    {
        /// <summary>
        /// Static, so every catalog instance shares a single table and each new instance loads into
        /// it.
        /// </summary>
        private static Dictionary<int, IErrorInfo> s_ErrorTable;

        /// <summary>
        /// Creates a new catalog and loads the errors.
        /// </summary>
        /// <param name="szPath">The source of the error table</param>
        public ErrorCatalog( string szPath )
        {
            // The static lock serializes loading across all instances, which prevents two
            // constructors from filling the shared table at the same time.
            lock( s_Lock )
            {
                LoadErrors( szPath );
            }
        }

        private static object s_Lock = new object();

        /// <summary>
        /// The table of the errors by their code.
        /// </summary>
        public Dictionary<int, IErrorInfo> ErrorTable
        {
            get
            {
                Dictionary<int, IErrorInfo> table;

                lock( s_Lock )
                {
                    // Only the reference is returned under the lock; callers then use the live
                    // shared dictionary without any locking.
                    table = s_ErrorTable;
                }

                return table;
            }
        }
    }

    /// <summary>
    /// This class describes a single error with its code, message and category.
    /// </summary>
    public sealed class SoloError : IErrorInfo
    {
        /// <summary>
        /// Creates a new error.
        /// </summary>
        /// <param name="nErrorCode">The error code</param>
        /// <param name="szErrorMsg">The error message</param>
        /// <param name="eCategory">The category of the error</param>
        public SoloError( int nErrorCode, string szErrorMsg, ErrorCategory eCategory )
        {
            // The values are fixed at construction because the setters are private.
            MessageCode = nErrorCode;
            Message = szErrorMsg;
            Category = eCategory;
        }

        /// <summary>
        /// The error code.
        /// </summary>
        public int MessageCode { get; private set; }

        /// <summary>
        /// The error message.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// The category of the error.
        /// </summary>
        public ErrorCategory Category { get; private set; }
    }
}
