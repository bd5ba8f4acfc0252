/*
 * A serializable application exception type that offers the standard constructors.
 */
using System;
using System.Runtime.Serialization;

namespace SoloController
{
    [Serializable]
    public sealed class Brisavia3DException : ApplicationException
    {
        public Brisavia3DException()
        {
        }

        public Brisavia3DException( string message ) : base( message )
        {
        }

        public Brisavia3DException( string message, Exception innerException ) : base( message, innerException )
        {
        }

        /// <summary>
        /// The serializer calls this to rebuild the exception; private access is enough because the
        /// class is sealed.
        /// </summary>
        private Brisavia3DException( SerializationInfo info, StreamingContext context ) : base( info, context )
        {
        }
    }
}
