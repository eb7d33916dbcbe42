/*
 * Opens a duplex WCF channel to a server's notification endpoint, subscribes for callbacks, and
 * re-raises each callback as OnNotifyEvent carrying an SmNotifyMessage. The constructor passes
 * this object to the channel factory as the callback instance, then calls Subscribe. The finalizer
 * queues Unsubscribe on the thread pool. Construction failures are only written to the console, so
 * notify can remain null afterwards.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace GaldaLor.SnapManager.SMSQLServices
{
    internal class SmSqlEventsProvider : ISMSQLNotifyCallback
    {
        /// <summary>
        /// Internal Notify Interface which will be used with the call back objects.
        /// </summary>
        public ISMSQLNotify notify;
        
        public event NotifyEventHandler OnNotifyEvent;

        public SmSqlEventsProvider(string serverName)
        {
            try
            {
                WSDualHttpBinding binding = new WSDualHttpBinding();
                // serverName becomes the host part of the base address, and the endpoint is that
                // base with "Notify" appended.
                String strBaseAddress = "http://" + serverName + ":808/GaldaLorServices/SMSQLServices/";
                binding.OpenTimeout = TimeSpan.FromMinutes(2);
                binding.CloseTimeout = TimeSpan.FromMinutes(2);
                binding.ReceiveTimeout = TimeSpan.FromMinutes(2);
                EndpointAddress addr = new EndpointAddress(strBaseAddress + "Notify");
                // Because this object is wrapped in the InstanceContext, the service's callbacks
                // arrive at NotifyClient below.
                DuplexChannelFactory<ISMSQLNotify> pipeFactory = new DuplexChannelFactory<ISMSQLNotify>(
                    new InstanceContext(this), binding, addr);


                this.notify = pipeFactory.CreateChannel();

                if (this.notify != null)
                {
                    this.notify.Subscribe();
                }

            }
            catch (Exception e)
            {
                Console.WriteLine("Ex {0}", e.Message);
            }
        }

        ~SmSqlEventsProvider()
        {

            if (this.notify != null)
            {
                // The delegate uses only this local channel, and the remote Unsubscribe call runs
                // on a pool thread instead of the finalizer thread.
                ISMSQLNotify channel = this.notify;
                System.Threading.ThreadPool.QueueUserWorkItem(delegate
                {
                    try
                    {
                        channel.Unsubscribe();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Ex {0}", e.Message);
                    }
                });
            }
        }

        #region ISMSQLNotifyCallback Members

        public void NotifyClient(string msg, int hr, int type)
        {
            
            SmNotifyMessage NotifyMessage = new SmNotifyMessage();

            NotifyMessage.wszText = msg;

            // In the default unchecked context a negative hr becomes a large uint; for example, -1
            // becomes 4294967295.
            NotifyMessage.hrResult = (uint)hr;

            // With no subscribers, the message is built and then dropped.
            if (OnNotifyEvent != null)
            {
                OnNotifyEvent(type , NotifyMessage);
            }
        }

        #endregion
    }

}
