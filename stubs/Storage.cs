// Stand-in for Microsoft.Xna.Framework.Storage, the console's storage device, which MonoGame
// does not have. The one device is this user's local application-data folder; a container is a
// folder in it named after the container.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        public StorageContainer OpenContainer(string name)
        {
            string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), name);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    public class StorageContainer : IDisposable
    {
        private string m_Path;

        public StorageContainer(string path)
        {
            m_Path = path;
        }

        public string Path
        {
            get { return m_Path; }
        }

        public void Dispose()
        {
        }
    }
}
