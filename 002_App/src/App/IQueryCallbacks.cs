/*
 * Three queries (status, version and config), each answered through a MessageBuffer callback.
 */
using System;

namespace App
{
    public interface IQueryCallbacks
    {
        void QueryStatus(System.Action<MessageBuffer> callback);

        void QueryVersion(System.Action<MessageBuffer> callback);

        void QueryConfig(System.Action<MessageBuffer> callback); 
    }
}
