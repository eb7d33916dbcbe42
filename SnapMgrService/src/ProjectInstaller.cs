/*
 * Registers the program as an automatically started Windows service, optionally under an account
 * given on the installer's command line. The constructor builds both child installers. While
 * building them it queries WMI through IsVirtualMachine, and the result decides whether a second
 * service dependency is added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using System.Management;
using Microsoft.Win32;
using System.Data.OleDb;
using System.Security.AccessControl;
using System.Security.Principal;

namespace SnapMgrService
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;
        private System.ServiceProcess.ServiceInstaller serviceInstaller1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads the Model property of each Win32_ComputerSystem row and compares it without regard
        /// to case with two fixed model names. Any match gives true, rows with a null model are
        /// skipped, and no rows gives false.
        /// </summary>
        private Boolean IsVirtualMachine()
        {
            Boolean isVM = false;
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Model FROM Win32_ComputerSystem"))
            {
                using (ManagementObjectCollection items = searcher.Get())
                {
                    foreach (ManagementBaseObject item in items)
                    {
                        string model = (string)item.Properties["Model"].Value;
                        if(null != model)
                        {
                            if((0 == String.Compare(model, "VMware Virtual Platform", StringComparison.CurrentCultureIgnoreCase)) ||
                                (0 == String.Compare(model, "Virtual Machine", StringComparison.CurrentCultureIgnoreCase)))
                            {
                                isVM = true;
                            }
                        }
                    }
                }
            }
            return isVM;
        }

        /// <summary>
        /// Arguments one and two are used only if they begin with "/usr=" and "/pwd=", and the text
        /// after those five characters is taken. For example, "/usr=DOM\svc" with a bare "/pwd="
        /// gives user "DOM\svc" and an empty password. An empty user or a wrong prefix leaves both
        /// values null. The service always depends on NetTcpPortSharing, and SWSVC is added only on
        /// a virtual machine.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();
            string[] cmdLineArgs = Environment.GetCommandLineArgs();
            string usrStr = null;
            string pwdStr = null;

            if (null != cmdLineArgs &&
                cmdLineArgs.Length >= 3)
            {
                string mysrUsrArg;
                string mysrPwdArg;
                mysrUsrArg = cmdLineArgs[1];
                mysrPwdArg = cmdLineArgs[2];
                if (!String.IsNullOrEmpty(mysrUsrArg) &&
                    !String.IsNullOrEmpty(mysrPwdArg))
                {
                    if ((0 == mysrUsrArg.IndexOf("/usr=")) &&
                        (0 == mysrPwdArg.IndexOf("/pwd=")))
                    {
                        if(mysrUsrArg.Length > 5)
                        {
                            usrStr = mysrUsrArg.Substring(5);
                        }
                        if(mysrPwdArg.Length > 5)
                        {
                            pwdStr = mysrPwdArg.Substring(5);
                        }
                    }

                    if (String.IsNullOrEmpty(usrStr))
                    {
                        usrStr = null;
                        pwdStr = null;
                    }
                    else
                    {
                        if(null == pwdStr)
                        {
                            // Has to be an empty string because the install framework will
                            // fail the install if the password is NULL even if it is
                            // a LocalSystem service.
                            pwdStr = String.Empty; 
                        }
                    }
                }
            }

            this.serviceProcessInstaller1.Username = usrStr;
            this.serviceProcessInstaller1.Password = pwdStr;

            this.serviceInstaller1.Description = "SnapManager Service";
            this.serviceInstaller1.DisplayName = "SnapManager Service";
            this.serviceInstaller1.ServiceName = "SnapManagerService";
            this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            if(false == IsVirtualMachine())
            {
                this.serviceInstaller1.ServicesDependedOn = new string [] {"NetTcpPortSharing"};
            }
            else
            {
                this.serviceInstaller1.ServicesDependedOn = new string [] { "NetTcpPortSharing", "SWSVC" };
            }

            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller1,
            this.serviceInstaller1});
        }
    }
}
