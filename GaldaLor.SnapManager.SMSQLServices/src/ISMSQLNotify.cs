using System.ServiceModel;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// ISMSQLNotify service contract
    /// </summary>
    [ServiceContract(Namespace = "http://GaldaLor.SnapManager.SMSQLServices"
    , CallbackContract = typeof(ISMSQLNotifyCallback))]
    public interface ISMSQLNotify
    {
        /// <summary>
        /// Registers the calling session's callback channel so NotifyClient messages can reach it.
        /// The call is two-way, so the client knows the subscription succeeded before it waits for
        /// notifications.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        void Subscribe();

        /// <summary>
        /// Two-way, so the client can confirm removal before closing its channel.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        void Unsubscribe();

        /// <summary>
        /// Takes the same arguments as ISMSQLNotifyCallback.NotifyClient, so a message can be sent
        /// on to subscribed clients.
        /// </summary>
        [OperationContract(IsOneWay=false)]
        void PublishNotifyClient(string msg, int hr, int type);
    }

    /// <summary>
    /// SMSQLNotify call back service contract
    /// </summary>
    public interface ISMSQLNotifyCallback
    {
        /// <summary>
        /// Send notification message to client
        /// </summary>        
        /// <param name="msg">msg</param>
        /// <param name="hr">hr</param>
        /// <param name="type">type</param>
        [OperationContract(IsOneWay = false)]
        void NotifyClient(string msg, int hr, int type);
    }
}
