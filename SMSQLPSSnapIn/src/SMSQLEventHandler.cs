using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Threading;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;


namespace SMSQLPSSnapIn
{
    // Event handler for the backup and verify operation.
    public class SMSQLEventHandler
    {
        /// <summary>
        /// May stay null when the parameterless constructor is used, so callers must check before
        /// writing to it.
        /// </summary>
        public Cmdlet cmd;    

        //Constructor to initialize the cmdlet object to be used to writing the messages
        public SMSQLEventHandler(Cmdlet cmdlet)
        {
            cmd = cmdlet;
        }

        //To call the constructor if the CMDLet object is not passed
        public SMSQLEventHandler()
        {
        }

        /// <summary>
        /// Event Notifier.
        /// </summary>
        public void NotifyEventHandler(int dwType, SmNotifyMessage pMsg)
        {
            try
            {
                // Messages of type 150 are dropped and never reach the queue.
                if (dwType == 150)
                    return;

                // Only the message text is queued; the rest of the notify message is discarded. A
                // null pMsg lands in the empty catch and is lost silently.
                SMSQLMsgQueue.Push(pMsg.wszText);
                // Wakes one waiting reader; the AutoResetEvent resets itself once a single waiter
                // is released.
                SMSQLMsgQueue.evtSync.Set();
            }

            catch (Exception)
            {
            }
        }
    }

    // Holds the message object sent from server. 
    public static class SMSQLMsgQueue
    {
        /// <summary>
        /// A reader stops pumping messages when it sees this exact string, so it must never match
        /// real server text.
        /// </summary>
        public static string _TERMINATE_MSG = "TER_@#$%^&";
        /// <summary>
        /// Every access goes through lock (qMsg) in Push and Pop; any new code that touches it must
        /// take the same lock.
        /// </summary>
        public static Queue<object> qMsg = new Queue<object>();
        public static AutoResetEvent evtSync = new AutoResetEvent(false);

        //Retrieve and clear the SMSQLMsgQueue to avoid duplicate return messages
        public static object[] Pop()
        {
            try
            {
                lock (qMsg)
                {
                    // Copying and clearing happen under one lock, so a message pushed at the same
                    // moment lands in this batch or the next, never in both.
                    object[] strMsg = qMsg.ToArray();
                    qMsg.Clear();
                    return strMsg;
                }
            }

            catch (Exception)
            {
                // Returns null rather than an empty array on failure, so callers must handle both.
                return null;
            }
        }

        //Adds messages to the SMSQLMsgQueue
        public static void Push(object msg)
        {
            try
            {
                lock (qMsg)
                {
                    qMsg.Enqueue(msg);
                }
            }

            catch (Exception)
            {
                
            }
        }
    }
}
