/*
 * An endpoint behavior whose only work is registering a MessageInspector on the service dispatch
 * side; the client, binding and validation hooks do nothing.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace App
{
    public sealed class MessageInspectorBehavior : IEndpointBehavior
    {
        public MessageInspectorBehavior()
        {
        }

        public void AddBindingParameters( ServiceEndpoint endpoint, BindingParameterCollection bindingParameters )
        {
        }

        public void ApplyClientBehavior( ServiceEndpoint endpoint, ClientRuntime clientRuntime )
        {
        }

        public void ApplyDispatchBehavior( ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher )
        {
            // Each call creates a new inspector and with it a new MessageBufferStore, so endpoints
            // do not share validator state.
            MessageInspector inspector = new MessageInspector();
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add( inspector );
        }

        public void Validate( ServiceEndpoint endpoint )
        {
        }
    }
}
