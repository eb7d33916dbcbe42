using System;
using System.Threading;

namespace SMFW
{
	public class SMPSSnapinConfig
	{
		/// <summary>
		/// A single lock serializes the file check and the lazy creation for all callers.
		/// </summary>
		private static object m_lockObject = new object();

		//SMPowershell configuration file path
		public static string ConfigurationFile;

		// SM configuration singleton object 
		private static SMConfiguration m_configuration = null;

		/// <summary>
		/// The file must exist on every call, even after the configuration is cached. A file
		/// removed later makes this call throw, even though a cached object exists.
		/// </summary>
		public static SMConfiguration GetPSSnapinConfiguration()
		{
			Exception exception = null;
            try
            {
				// Monitor.Enter sits inside the try. If it throws before the lock is taken, the
				// finally block still calls Exit.
				Monitor.Enter(m_lockObject);
                if (System.IO.File.Exists(ConfigurationFile) == false)
                {
                    throw new InvalidOperationException(string.Format("SnapManager Powershell configuration file, {0},  does not exist.", ConfigurationFile));
                }

                // lazy initialize the SM configuration object
                if (m_configuration == null)
                {
					// The field is assigned only after Init succeeds. If Init fails, later calls
					// create and initialize a new object again.
					SMConfiguration configuration = new SMConfiguration();
					configuration.Init(ConfigurationFile);
					m_configuration = configuration;
                }
            }
            catch (Exception e)
            {
				exception = e;

				// "throw exception" resets the stack trace to this line.
				throw exception;
            }
			finally
			{
				Monitor.Exit(m_lockObject);
			}

			// Changing ConfigurationFile after the first successful call does not reload. The
			// first loaded configuration is kept.
			return m_configuration;
		}
		

 
	};
}
