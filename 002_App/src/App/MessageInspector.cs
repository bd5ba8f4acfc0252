/*
 * A service-side inspector that admits a request only when it carries a header, found by two
 * MessageKeys values, whose string content the validator accepts; otherwise the request reference
 * is cleared.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace App
{
    public sealed class MessageInspector : IDispatchMessageInspector
    {
        private IPathValidator validator;

        public MessageInspector()
        {
            validator = new MessageBufferStore();
        }

        public object AfterReceiveRequest( ref Message request, IClientChannel channel, InstanceContext instanceContext )
        {
            bool rejected = false;
            // FindHeader returns -1 when no header matches both the name and the namespace.
            int headerIndex = request.Headers.FindHeader( MessageKeys.Get( 30155 ), MessageKeys.Get( 30170 ) );

            if ( headerIndex == -1 )
            {
                rejected = true;
            }
            else if ( !validator.Validate( request.Headers.GetHeader<string>( headerIndex ) ) )
            {
                rejected = true;
            }

            if ( rejected )
            {
                request = null;
            }

            // This flag becomes the correlation state handed to BeforeSendReply, which ignores it.
            return !rejected;
        }

        public void BeforeSendReply( ref Message reply, object correlationState )
        {
        }
    }
}
