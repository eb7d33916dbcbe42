using System;
using System.Data;
using System.IO;
using System.Threading;
using Microsoft.SqlServer.Management.Smo.Vdi;

namespace GaldaLor.SnapManager.SmSqlVdiCore
{
    /// <summary>
    /// Arguments handed to the SQL command thread of a virtual device operation.
    /// </summary>
    public class VdiParms
    {
        public String DeviceName;
        public bool bBackup;
        public String SqlInstance;
        public object Server;
        public DataTable dataTable;
    }

    /// <summary>
    /// Runs one backup or restore through a SQL Server virtual device: the device set is created
    /// on the instance with the caller's stream as its data, the SQL command runs on its own thread
    /// against that device, and the set is closed when the command has finished.
    /// </summary>
    public class SmSqlVdiManager
    {
        private VdiParms m_parms;

        public Stream stream;
        public String DeviceName;
        public ParameterizedThreadStart executeSqlCommand;

        public SmSqlVdiManager(VdiParms parms)
        {
            m_parms = parms;
            DeviceName = parms.DeviceName;
        }

        public void SQLBackupRestoreVDI()
        {
            Exception commandError = null;

            using (ClientVirtualDeviceSet deviceSet = new ClientVirtualDeviceSet())
            {
                deviceSet.Create(m_parms.SqlInstance, DeviceName, stream);

                Thread sqlThread = new Thread(delegate (object parms)
                {
                    try
                    {
                        executeSqlCommand(parms);
                    }
                    catch (Exception ex)
                    {
                        commandError = ex;
                    }
                });
                sqlThread.Start(m_parms);
                sqlThread.Join();
            }

            // The command's own error reaches the caller instead of ending the thread.
            if (commandError != null)
                throw commandError;
        }
    }
}
