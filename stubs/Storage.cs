// Replacement for Microsoft.Xna.Framework.Storage, which MonoGame does not have: save files kept in
// folders. There is no device selector screen; the device is the user's local application data
// folder ($XDG_DATA_HOME, else ~/.local/share, on Linux) and a container is a folder inside it.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        readonly string RootPath;

        StorageDevice(string rootPath)
        {
            RootPath = rootPath;
        }

        public bool IsConnected { get { return Directory.Exists(RootPath); } }

        public static IAsyncResult BeginShowSelector(int sizeInBytes, int directoryCount, AsyncCallback callback, object state)
        {
            string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            Task<StorageDevice> result = Task.FromResult(new StorageDevice(root));
            // The callback runs at once, before the result is returned, unlike XNA, where the
            // selector finishes later.
            if (callback != null) callback(result);
            return result;
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            Task<StorageContainer> result = Task.FromResult(new StorageContainer(Directory.CreateDirectory(Path.Combine(RootPath, displayName)).FullName));
            if (callback != null) callback(result);
            return result;
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return ((Task<StorageContainer>)result).Result;
        }
    }

    public class StorageContainer : IDisposable
    {
        readonly string FolderPath;

        internal StorageContainer(string folderPath)
        {
            FolderPath = folderPath;
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(FolderPath, file));
        }

        public Stream OpenFile(string file, FileMode fileMode, FileAccess fileAccess)
        {
            return File.Open(Path.Combine(FolderPath, file), fileMode, fileAccess);
        }

        /// <summary>
        /// Disposing does nothing in this stub, whereas XNA's container commits its changes to the
        /// device when disposed; here files are written straight into the folder, so only the
        /// streams need closing.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
