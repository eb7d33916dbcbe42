// Stand-in for the storage service: the program that runs it until it is stopped.
namespace StorageService
{
    using System;
    using System.IO;
    using System.Threading;

    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = int.Parse(StorageServer.Setting(StorageServer.PortSetting) ?? SDWServiceProxy.URIConstant.DefaultPort);
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            string drives = StorageServer.Setting(StorageServer.DrivesRootSetting) ?? Path.Combine(home, ".smsql", "drives");
            string data = StorageServer.Setting(StorageServer.DataRootSetting) ?? Path.Combine(home, ".smsql", "storage");
            using (StorageServer server = new StorageServer(port, drives, data))
            {
                server.Start();
                Console.WriteLine("Storage service stand-in on net.tcp://localhost:{0}/SnapDrive, drives {1}, data {2}.", port, server.Model.DrivesRoot, server.Model.DataRoot);
                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
                stop.WaitOne();
            }
            return 0;
        }
    }
}
