using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;

namespace SmSDBroker
{
    /// <summary>
    /// Receives the broker's notices: progress text, and errors with bError set.
    /// </summary>
    public delegate void SmSDBrokerEventHandler(string strMessage, bool bError);

    /// <summary>
    /// Base of the storage brokers: notices to the client, error display, and the conversion of
    /// LUN, mount point, file and share paths to storage resources.
    /// </summary>
    public class CSmSDBrokerBase : IDisposable
    {
        /// <summary>
        /// Raised for every notice and error message of the broker.
        /// </summary>
        public event SmSDBrokerEventHandler ClientEvent;

        protected bool m_bDisposed;

        public CSmSDBrokerBase()
        {
            m_bDisposed = false;
        }

        public void NotifyClientEvent(string strMessage)
        {
            NotifyClientEvent(strMessage, false);
        }

        /// <summary>
        /// A debug-only notice goes to the trace and not to the client.
        /// </summary>
        public void NotifyClientEvent(string strMessage, bool bDebugOnly)
        {
            if (bDebugOnly)
                Trace.WriteLine(strMessage);
            else
                Raise(strMessage, false);
        }

        public void NotifyClientException(string strFunction, Exception exc)
        {
            Trace.WriteLine(string.Format("{0}: {1}", strFunction, exc));
        }

        public void DisplayErrorMessage(FaultException<SDWServiceProxy.SDMessage> exc)
        {
            DisplayErrorMessage(exc, false);
        }

        public void DisplayErrorMessage(FaultException<SDWServiceProxy.SDMessage> exc, bool bDebugOnly)
        {
            SDWServiceProxy.SDMessage detail = exc.Detail;
            if (detail != null)
                ShowError(string.Format("SnapDrive error {0}: {1}", detail.SDError, detail.Message), bDebugOnly);
            else
                ShowError(exc.Message, bDebugOnly);
        }

        public void DisplayErrorMessage(FaultException<SnapDrive.Nsf.Interfaces.SDMessage> exc)
        {
            DisplayErrorMessage(exc, false);
        }

        public void DisplayErrorMessage(FaultException<SnapDrive.Nsf.Interfaces.SDMessage> exc, bool bDebugOnly)
        {
            SnapDrive.Nsf.Interfaces.SDMessage detail = exc.Detail;
            if (detail != null)
                ShowError(string.Format("SnapDrive error {0}: {1}", detail.SDError, detail.Message), bDebugOnly);
            else
                ShowError(exc.Message, bDebugOnly);
        }

        public void DisplayErrorMessage(Exception exc)
        {
            DisplayErrorMessage(exc, false);
        }

        public void DisplayErrorMessage(Exception exc, bool bDebugOnly)
        {
            ShowError(exc.Message, bDebugOnly);
        }

        public void DisplayErrorMessage(string strCaption, Exception exc)
        {
            DisplayErrorMessage(strCaption, exc, false);
        }

        public void DisplayErrorMessage(string strCaption, Exception exc, bool bDebugOnly)
        {
            ShowError(string.Format("{0}: {1}", strCaption, exc.Message), bDebugOnly);
        }

        public void DisplayErrorMessage(string strCaption, string strMessage, Exception exc)
        {
            DisplayErrorMessage(strCaption, strMessage, exc, false);
        }

        public void DisplayErrorMessage(string strCaption, string strMessage, Exception exc, bool bDebugOnly)
        {
            ShowError(string.Format("{0}: {1} {2}", strCaption, strMessage, exc.Message), bDebugOnly);
        }

        /// <summary>
        /// An error goes to the client as an error notice; a debug-only one to the trace only.
        /// </summary>
        private void ShowError(string strMessage, bool bDebugOnly)
        {
            if (bDebugOnly)
                Trace.WriteLine(strMessage);
            else
                Raise(strMessage, true);
        }

        private void Raise(string strMessage, bool bError)
        {
            Trace.WriteLine(strMessage);
            SmSDBrokerEventHandler handler = ClientEvent;
            if (handler != null)
                handler(strMessage, bError);
        }

        /// <summary>
        /// Builds one storage resource per path, in list order. A single letter becomes a drive
        /// root ("E" becomes "E:\"). With bFiles the paths are files and are sent as they are;
        /// otherwise each is a LUN (drive or mount point); both are LUN resources, the storage side
        /// tells a LUN root from a file under it. bSMB is set when the paths are UNC
        /// shares. strSnapshot is not part of the resource names.
        /// </summary>
        public void ConvertToSDStorageResource(List<string> pLUNList, ref SnapDrive.Nsf.Interfaces.SDStorageResource[] pAccessPoints, string strSnapshot, bool bFiles, ref bool bSMB)
        {
            bSMB = false;
            pAccessPoints = new SnapDrive.Nsf.Interfaces.SDStorageResource[pLUNList.Count];
            for (int i = 0; i < pLUNList.Count; i++)
            {
                string name = pLUNList[i];
                if (name.Length == 1)
                    name = name + ":\\";
                SnapDrive.Nsf.Interfaces.SDStorageResource resource = new SnapDrive.Nsf.Interfaces.SDStorageResource();
                resource.ResourceName = name;
                if (name.StartsWith("\\\\"))
                {
                    bSMB = true;
                    resource.ResourceType = SnapDrive.Nsf.Interfaces.ResourceType.RESOURCE_SDCIFS_SHARE;
                }
                else
                {
                    resource.ResourceType = SnapDrive.Nsf.Interfaces.ResourceType.RESOURCE_LUN_QTREE;
                }
                pAccessPoints[i] = resource;
            }
        }

        public void DeleteSDStorageResource(List<string> pLUNList, ref SnapDrive.Nsf.Interfaces.SDStorageResource[] pAccessPoints)
        {
            pAccessPoints = null;
        }

        /// <summary>
        /// The LUN a file sits on: its drive root, or for a share its \\server\share root.
        /// </summary>
        public string RetrieveLUNName(string strFileName)
        {
            if (strFileName.StartsWith("\\\\"))
            {
                string[] parts = strFileName.Substring(2).Split('\\');
                return (parts.Length >= 2) ? string.Format("\\\\{0}\\{1}\\", parts[0], parts[1]) : strFileName;
            }
            if (strFileName.Length >= 2 && strFileName[1] == ':')
                return strFileName.Substring(0, 2) + "\\";
            return Path.GetPathRoot(strFileName);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool bDisposing)
        {
            m_bDisposed = true;
        }
    }
}
