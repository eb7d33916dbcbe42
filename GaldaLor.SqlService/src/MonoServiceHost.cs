using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// Opens and closes the service's hosts so that Mono's WCF serves their clients: faults reach
    /// the waiting call, callbacks sent from a job's thread return, and closing does not hang.
    /// </summary>
    internal static class MonoServiceHost
    {
        /// <summary>
        /// The code of a fault the caller caused, in the contracts' namespace. Mono reads a fault
        /// only when its code carries the namespace declared on the code itself, which Mono's writer
        /// does for a namespace the envelope does not declare.
        /// </summary>
        private static readonly FaultCode SenderFaultCode = new FaultCode("Sender", "http://www.galdalor.com");

        /// <summary>Opens the host with every operation carrying as many objects as the clients let theirs carry.</summary>
        public static ServiceHost Open(ServiceHost host)
        {
            host.Description.Behaviors.Add(new MonoDuplexBehavior());
            // Mono lets 10 sessions in at once where .NET lets in 100 a processor; the console, the
            // cmdlets and the job launcher each hold their own.
            host.Description.Behaviors.Add(new ServiceThrottlingBehavior { MaxConcurrentSessions = 100 * Environment.ProcessorCount, MaxConcurrentCalls = 16 * Environment.ProcessorCount });
            foreach (ServiceEndpoint endpoint in host.Description.Endpoints)
            {
                SmSqlServiceProvider.SetDataContractSerializerBehavior(endpoint.Contract);
            }
            host.Open();
            WaitUntilAccepting(host);
            return host;
        }

        /// <summary>
        /// Mono's TCP listener loses a connection that it accepts before its first accept call
        /// waits, and then waits a whole receive timeout; so the host is handed on only once each
        /// listener waits.
        /// </summary>
        private static void WaitUntilAccepting(ServiceHost host)
        {
            foreach (ChannelDispatcherBase dispatcher in host.ChannelDispatchers)
            {
                object listener = dispatcher.Listener;
                FieldInfo inner;
                while ((inner = listener.GetType().GetField("inner_listener", BindingFlags.Instance | BindingFlags.NonPublic)) != null)
                {
                    listener = inner.GetValue(listener);
                }
                FieldInfo handles = listener.GetType().GetField("accept_handles", BindingFlags.Instance | BindingFlags.NonPublic);
                System.Collections.ICollection waiting = (handles == null) ? null : handles.GetValue(listener) as System.Collections.ICollection;
                for (int i = 0; waiting != null && waiting.Count == 0 && i < 250; i++)
                {
                    System.Threading.Thread.Sleep(20);
                }
            }
        }

        /// <summary>Duplex sessions do not close in time under Mono, so a slow close is aborted.</summary>
        public static void Close(ServiceHost host)
        {
            try
            {
                host.Close(TimeSpan.FromSeconds(5));
            }
            catch (Exception)
            {
                host.Abort();
            }
        }

        /// <summary>The fault an operation declares, sent as the answer to the operation being called.</summary>
        public static FaultException<T> Fault<T>(T detail, string message)
        {
            return new FaultException<T>(detail, new FaultReason(message), SenderFaultCode, ReplyAction());
        }

        /// <summary>
        /// Makes the session's callbacks go out without waiting for the client's answer. Under Mono
        /// the session's receive loop takes that answer whenever no call of the client is running,
        /// so a callback sent from a job's thread that waited for it would never return; the answer
        /// reaches CallbackReplyInvoker instead. Mono keeps the callback contract in the channel
        /// behind the callback proxy, which only reflection reaches.
        /// </summary>
        public static void SendWithoutWaiting(object callbackProxy)
        {
            object realProxy = System.Runtime.Remoting.RemotingServices.GetRealProxy(callbackProxy);
            FieldInfo channelField = (realProxy == null) ? null : realProxy.GetType().GetField("channel", BindingFlags.Instance | BindingFlags.NonPublic);
            object channel = (channelField == null) ? null : channelField.GetValue(realProxy);
            PropertyInfo contractProperty = (channel == null) ? null : channel.GetType().GetProperty("Contract", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ContractDescription contract = (contractProperty == null) ? null : contractProperty.GetValue(channel, null) as ContractDescription;
            PropertyInfo isOneWay = typeof(OperationDescription).GetProperty("IsOneWay");
            MethodInfo setIsOneWay = (isOneWay == null) ? null : isOneWay.GetSetMethod(true);
            if (contract == null || setIsOneWay == null)
            {
                return;
            }
            foreach (OperationDescription operation in contract.Operations)
            {
                setIsOneWay.Invoke(operation, new object[] { true });
            }
        }

        /// <summary>The reply action of the operation being called, null outside an operation.</summary>
        internal static string ReplyAction()
        {
            OperationContext context = OperationContext.Current;
            if (context == null || context.IncomingMessageHeaders == null)
            {
                return null;
            }
            string action = context.IncomingMessageHeaders.Action;
            foreach (ServiceEndpoint endpoint in context.Host.Description.Endpoints)
            {
                foreach (OperationDescription operation in endpoint.Contract.Operations)
                {
                    if (operation.Messages.Count > 1 && operation.Messages[0].Action == action)
                    {
                        return operation.Messages[1].Action;
                    }
                }
            }
            return null;
        }

        internal static FaultCode FaultCode
        {
            get { return SenderFaultCode; }
        }
    }

    /// <summary>
    /// Sends every fault as a message with the called operation's reply action: a Mono duplex
    /// client takes a message as the answer to its call only by that action, and a fault with
    /// another action never reaches the waiting call. Takes the clients' answers to the callbacks.
    /// </summary>
    internal class MonoDuplexBehavior : IServiceBehavior, IErrorHandler
    {
        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
            Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcherBase dispatcherBase in serviceHostBase.ChannelDispatchers)
            {
                ChannelDispatcher dispatcher = (ChannelDispatcher)dispatcherBase;
                dispatcher.ErrorHandlers.Add(this);
                foreach (EndpointDispatcher endpoint in dispatcher.Endpoints)
                {
                    DispatchRuntime runtime = endpoint.DispatchRuntime;
                    if (runtime.CallbackClientRuntime != null)
                    {
                        runtime.UnhandledDispatchOperation = new DispatchOperation(runtime, "*", "*");
                        runtime.UnhandledDispatchOperation.Invoker = new CallbackReplyInvoker();
                        runtime.UnhandledDispatchOperation.DeserializeRequest = false;
                        runtime.UnhandledDispatchOperation.SerializeReply = false;
                    }
                }
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        public bool HandleError(Exception error)
        {
            return error is FaultException;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            string action = MonoServiceHost.ReplyAction();
            if (action == null)
            {
                return;
            }
            FaultException faultException = error as FaultException;
            MessageFault messageFault = (faultException != null && faultException.Code != null && !String.IsNullOrEmpty(faultException.Code.Namespace))
                ? faultException.CreateMessageFault()
                : MessageFault.CreateFault(MonoServiceHost.FaultCode, new FaultReason(error.Message));
            fault = Message.CreateMessage(version, messageFault, action);
        }
    }

    /// <summary>Takes a client's answer to a callback, which has no operation here.</summary>
    internal class CallbackReplyInvoker : IOperationInvoker
    {
        public object[] AllocateInputs() { return new object[1]; }
        public object Invoke(object instance, object[] inputs, out object[] outputs) { outputs = new object[0]; return null; }
        public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state) { throw new NotSupportedException(); }
        public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result) { throw new NotSupportedException(); }
        public bool IsSynchronous { get { return true; } }
    }
}
