/*
 * Loads the snap-in's configuration once per process from a file next to the assembly, then hands
 * the same object to every caller. The static constructor sets the path and creates the lock.
 * GetPSSnapinConfiguration takes the lock, checks that the file exists, initializes on first use
 * and returns the cached object.
 */
using System;
using System.IO;
using System.Reflection;      // for BindingFlags
using System.Threading;
using System.Management.Automation;   // for PSSnapIn, CmdletAttribute, etc.
using SMFW;

namespace SMSQLPSSnapIn
{
    /// <summary>
    /// Provides access to  snapin configuration data.
    /// </summary>
    internal class SMSQLPSSnapinConfig
    {
        /// <summary>
        /// Set to the assembly's full location plus ".config", so Snap.dll is read as
        /// Snap.dll.config in the same folder.
        /// </summary>
        public static string ConfigurationFile;

        private static SMFW.SMConfiguration m_configuration;
        private static object m_lockObject;

        static SMSQLPSSnapinConfig()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            ConfigurationFile = assembly.Location + ".config";

            m_lockObject = new object();
        }

        public static SMFW.SMConfiguration GetPSSnapinConfiguration()
        {
            try
            {

                // The lock makes first-time setup run one caller at a time, so two callers cannot
                // both build a configuration.
                Monitor.Enter(m_lockObject);

                // This check runs on every call, even after the object is cached, so removing the
                // file makes later calls throw InvalidOperationException.
                if ( ! File.Exists(SMSQLPSSnapinConfig.ConfigurationFile) )
                {
                    throw new InvalidOperationException(
                      String.Format("SnapManager for Exchange Powershell configuration file, {0},  does not exist.", 
                               SMSQLPSSnapinConfig.ConfigurationFile));
                }

                if (m_configuration == null)
                {
                    // The new object is stored in the static field only after Init returns, so a
                    // failing Init leaves the cache empty and the next call tries again.
                    SMFW.SMConfiguration configuration = new SMFW.SMConfiguration();
                    configuration.Init(SMSQLPSSnapinConfig.ConfigurationFile);
                    m_configuration = configuration;
                }
            }
            catch (Exception e)
            {
                // can not write error from static member w/o a Cmdlet handle, SMSQLPSAgent holds it.
                throw e;
            }
            finally
            {
                // Released in finally so the lock is not left held when the file check or Init
                // throws.
                Monitor.Exit(m_lockObject);
            }

            return m_configuration;
        }

    } // END   internal class SMSQLPSSnapinConfig
}
