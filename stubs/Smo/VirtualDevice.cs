// Stand-in for SQL Server's virtual device interface (VDI, sqlvdi): a client names a virtual device
// set on an instance and hands it the stream to read from (restore, header) or write to (backup);
// a Backup or Restore of that instance with DeviceType.VirtualDevice and the same name uses it.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.SqlServer.Management.Smo;

namespace Microsoft.SqlServer.Management.Smo.Vdi
{
    /// <summary>The client side of one virtual device set.</summary>
    public sealed class ClientVirtualDeviceSet : IDisposable
    {
        private string m_key;

        /// <summary>Creates the set on the instance ("" or null for the default instance).</summary>
        public void Create(string instanceName, string setName, Stream data)
        {
            if (string.IsNullOrEmpty(setName))
                throw new ArgumentException("A virtual device set needs a name.");
            if (data == null)
                throw new ArgumentNullException("data");
            m_key = VirtualDeviceSets.Key(instanceName, setName);
            VirtualDeviceSets.Add(m_key, data);
        }

        public void Close()
        {
            if (m_key != null)
                VirtualDeviceSets.Remove(m_key);
            m_key = null;
        }

        public void Dispose()
        {
            Close();
        }
    }

    /// <summary>The server side: the sets open in this process.</summary>
    internal static class VirtualDeviceSets
    {
        static readonly Dictionary<string, Stream> s_sets = new Dictionary<string, Stream>(StringComparer.OrdinalIgnoreCase);

        internal static string Key(string instanceName, string setName)
        {
            return (string.IsNullOrEmpty(instanceName) ? LocalModel.DefaultInstanceFolder : instanceName) + "|" + setName;
        }

        internal static void Add(string key, Stream data)
        {
            lock (s_sets)
            {
                if (s_sets.ContainsKey(key))
                    throw new InvalidOperationException("The virtual device set '" + key + "' already exists.");
                s_sets.Add(key, data);
            }
        }

        internal static void Remove(string key)
        {
            lock (s_sets)
                s_sets.Remove(key);
        }

        internal static Stream Take(string instanceName, string setName, string operation, string target)
        {
            lock (s_sets)
            {
                Stream s;
                if (!s_sets.TryGetValue(Key(instanceName, setName), out s))
                    throw FailedOperationException.For(operation, target, "Cannot open backup device '" + setName + "'. Operating system error 0x80070002(The system cannot find the file specified.).");
                return s;
            }
        }
    }
}
