/*
 * Supplies the app, data and temp folders used by FileStorageService. One class takes three
 * explicit paths, one uses "config", "data" and "temp" under the user's application-data folder
 * for a named app, and one uses the same subfolders under the current directory. The test variant
 * nests everything under the app name plus a test id.
 */
using System;
using System.IO;

namespace BrabeNix.FileStorage
{
    public class StorageConfiguration: IStorageConfiguration
    {
        public StorageConfiguration(string appPath, string dataPath, string tempPath)
        {
            AppPath = appPath;
            DataPath = dataPath;
            TempPath = tempPath;
        }
        
        public string AppPath { get; }
        public string DataPath { get; }
        public string TempPath { get; }
    }

    public class AppStorageConfiguration : IStorageConfiguration
    {
        private string basePath;
        public AppStorageConfiguration(string appName)
        {
            basePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), appName);
        }
        
        public string AppPath { get => Path.Combine(basePath, "config");}
        public string DataPath { get => Path.Combine(basePath, "data");}
        public string TempPath { get => Path.Combine(basePath, "temp");}
    }
    
    public class CurrentDirectoryStorageConfiguration : IStorageConfiguration
    {
        /// <summary>
        /// The current directory is captured when the object is constructed, so later directory
        /// changes do not move these paths.
        /// </summary>
        private string basePath = Environment.CurrentDirectory;
        public CurrentDirectoryStorageConfiguration()
        {
        }
        
        public string AppPath { get => Path.Combine(basePath, "config");}
        public string DataPath { get => Path.Combine(basePath, "data");}
        public string TempPath { get => Path.Combine(basePath, "temp");}
    }
    
    public class TestStorageConfiguration : AppStorageConfiguration
    {
        /// <summary>
        /// For appName "X", the data path becomes ApplicationData/X/&lt;testId&gt;/data, which
        /// gives each test its own tree.
        /// </summary>
        public TestStorageConfiguration(string appName, Guid testId) : base(Path.Combine(appName, testId.ToString()))
        {
        }
    }
}
