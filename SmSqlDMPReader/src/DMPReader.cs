/*
 * Reads the backup header of a .dmp file through SQL Server SMO by feeding the file to a virtual
 * device. ReadDMPFile opens the file and hands it, with VdiParms and SMO_ReadBackupHeader as the
 * command delegate, to SmSqlVdiManager, then runs SQLBackupRestoreVDI. The header table returns
 * through static m_dataTable, which the callback writes.
 */
using System;
using System.Security.Permissions;
using System.Security.Principal;
using System.IO;
using System.Data;
using System.Threading;

using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using GaldaLor.SnapManager.SmSqlVdiCore;

namespace SmSqlDMPReader
{
    public class DMPReader
    {
        // private variables
        Server m_pServer;
        String m_DeviceName;
        String m_dmpFilePath;
        /// <summary>
        /// Static because the static callback receives only its param object, so this field is the
        /// only way back to the instance method; all readers share it.
        /// </summary>
        static DataTable m_dataTable;

        // constructor
        public DMPReader(Server server, String deviceName, String dmpFilePath)
        {
            m_pServer = server;
            m_DeviceName = deviceName;
            m_dmpFilePath = dmpFilePath;
        }

        public static void SMO_ReadBackupHeader(object param)
        {
            VdiParms localVdiArgs = param as VdiParms;

            //read the backup header with SMO
            Restore smoRestore = new Restore();
            // Registers the same device name given to the VDI manager, as a virtual device rather
            // than a file.
            smoRestore.Devices.AddDevice(localVdiArgs.DeviceName, DeviceType.VirtualDevice);
            Server server = localVdiArgs.Server as Server;

            m_dataTable = smoRestore.ReadBackupHeader(server);
        }

        public bool ReadDMPFile(ref DataTable dataTable)
        {
            // open the .dmp file
            FileStream stream = File.Open(m_dmpFilePath, FileMode.Open);

            // Input Parameters
            VdiParms localVdiArgs = new VdiParms()
            {
                DeviceName = m_DeviceName,
                bBackup = false,
                SqlInstance = m_pServer.InstanceName,
                Server = m_pServer,
                dataTable = m_dataTable
            };

            // Instantiate SqlVdiManager
            SmSqlVdiManager vdiMgrObj = new SmSqlVdiManager(localVdiArgs)
            {
                stream = stream,
                DeviceName = m_DeviceName,
                executeSqlCommand = new ParameterizedThreadStart(SMO_ReadBackupHeader)
            };

            // execute the SMO command
            vdiMgrObj.SQLBackupRestoreVDI();

            // close stream
            stream.Close();

            // Copies out whatever the callback stored; reaching this line always returns true.
            dataTable = m_dataTable;

            return true;
        }
    }
}
