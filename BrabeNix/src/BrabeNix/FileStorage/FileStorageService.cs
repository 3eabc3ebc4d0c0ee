/*
 * Local disk access rooted in three folders (app, data and temp) taken from a storage
 * configuration. Relative paths are resolved against the data or app folder, and rooted paths pass
 * through unchanged. Existence checks first require the parent directory to exist. Temp files are
 * given GUID names, and the whole temp folder is deleted on Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BrabeNix.FileStorage
{
	public class FileStorageService : IFileStorageService, IDisposable
	{
		protected string AppFolder;
		protected string DataFolder;
		protected string TempFolder;

        public FileStorageService(IStorageConfiguration storageConfiguration)
        {
	        // All three folders are created here, so later calls can assume they exist.
	        AppFolder = storageConfiguration.AppPath;
			EnsureParentPathExists(AppFolder);
			Directory.CreateDirectory(AppFolder);
			
	        DataFolder = storageConfiguration.DataPath;
	        EnsureParentPathExists(DataFolder);
	        Directory.CreateDirectory(DataFolder);

	        TempFolder = storageConfiguration.TempPath;
	        EnsureParentPathExists(TempFolder);
	        Directory.CreateDirectory(TempFolder);
        }

        public string GetDataPath(string fileName)
        {
	        // Rooted names pass through unchanged, so callers may hand in either form: "a/b.txt"
	        // becomes DataFolder/a/b.txt, while "/tmp/x" is returned as is.
	        if (Path.IsPathRooted(fileName))
	        {
		        return fileName;
	        }

	        return Path.Combine(DataFolder, fileName);
        }

        public string GetLocalPath(string fileName)
        {
	        if (Path.IsPathRooted(fileName))
	        {
		        return fileName;
	        }
			
	        return Path.Combine(AppFolder, fileName);
        }

        public bool DataFileExists(string relativePath)
        {
	        return FileExists(GetDataPath(relativePath));
        }

        public bool DataFolderExists(string relativePath)
        {
	        return FolderExists(GetDataPath(relativePath));
        }

        public void CreateDataFolder(string relativePath)
        {
	        var absolutePath = Path.Combine(DataFolder, relativePath);
	        EnsureParentPathExists(absolutePath);
	        Directory.CreateDirectory(absolutePath);
        }

        public bool FileExists(string absolutePath)
        {
	        // A missing parent directory gives false; an empty parent, as with a bare file name,
	        // counts as present.
	        return ParentPathExists(absolutePath) && File.Exists(absolutePath);
        }

        public bool FolderExists(string absolutePath)
        {
	        return ParentPathExists(absolutePath) && Directory.Exists(absolutePath);
        }

        public void DeleteFile(string absolutePath)
        {
	        File.Delete(absolutePath);
        }

        public void DeleteFolder(string absolutePath)
        {
	        Directory.Delete(absolutePath);
        }

        public void MoveFile(string oldAbsolutePath, string newAbsolutePath, bool overrideExisting)
        {
	        // The old file is deleted first because the two-argument File.Move throws when the
	        // destination exists; with overrideExisting false, an existing target still makes the
	        // move throw.
	        if (overrideExisting && FileExists(newAbsolutePath))
	        {
		        DeleteFile(newAbsolutePath);
	        }
	        
	        EnsureParentPathExists(newAbsolutePath);
	        File.Move(oldAbsolutePath, newAbsolutePath);
        }

        /// <summary>
        /// Converts the time to UTC before storing it, so the offset is honoured.
        /// </summary>
        public void SetModificationTime(string absolutePath, DateTimeOffset lastModified)
        {
	        // A path that is neither a file nor a folder is left alone without error.
	        if (FileExists(absolutePath))
	        {
		        File.SetLastWriteTimeUtc(absolutePath, lastModified.UtcDateTime);
	        }

	        if (FolderExists(absolutePath))
	        {
		        Directory.SetLastWriteTimeUtc(absolutePath, lastModified.UtcDateTime);
	        }
        }

        public string ReadAllText(string absolutePath)
        {
	        return File.ReadAllText(absolutePath);
        }
        
        public void WriteAllText(string absolutePath, string content)
        {
	        File.WriteAllText(absolutePath, content);
        }

        public List<string> ListAbsoluteFilesEntries(string absolutePath)
        {
	        if (!FolderExists(absolutePath))
	        {
		        return new List<string>();
	        }
	        
	        var files = Directory.EnumerateFiles(absolutePath).ToList();
	        return files;
        }

        public List<string> ListDataFilesEntries(string relativePath)
        {
	        var path = GetDataPath(relativePath);
	        // Each absolute path is passed through RemovePath with DataFolder. The results are
	        // later fed back into GetDataPath and GetDataFileInfo as project paths.
	        var files = ListAbsoluteFilesEntries(path).Select(o => o.RemovePath(DataFolder)).ToList();
	        return files;
        }

        public List<string> ListDataFolderEntries(string relativePath)
        {
	        var path = GetDataPath(relativePath);
	        if (!FolderExists(path))
	        {
		        return new List<string>();
	        }
	        
	        var folders = Directory.EnumerateDirectories(path).Select(o => o.RemovePath(DataFolder)).ToList();
	        return folders;
        }

        public void EnsureParentPathExists(string absolutePath)
        {
	        var parent = Path.GetDirectoryName(absolutePath);
	        if (!string.IsNullOrEmpty(parent))
	        {
		        Directory.CreateDirectory(parent);
	        }
        }

        public bool ParentPathExists(string absolutePath)
        {
	        var parent = Path.GetDirectoryName(absolutePath);
	        return string.IsNullOrEmpty(parent) || Directory.Exists(parent);
        }

        public string GetTempPath()
        {
	        // A fresh GUID per call keeps concurrent downloads from colliding; the file itself is
	        // not created here.
	        return Path.Combine(TempFolder, Guid.NewGuid().ToString());
        }

        public ObjectInfo GetDataFileInfo(string relativePath)
        {
	        var absolutePath = GetDataPath(relativePath);
	        if (!FileExists(absolutePath))
	        {
		        return null;
	        }

	        var info = new FileInfo(absolutePath);
	        // The long length is cast to ulong; folders below always report size 0 instead.
	        return new ObjectInfo(ObjectType.File, info.Name, (ulong) info.Length, info.LastWriteTime, null);
        }

        public ObjectInfo GetDataFolderInfo(string relativePath)
        {
	        var absolutePath = GetDataPath(relativePath);
	        if (!FolderExists(absolutePath))
	        {
		        return null;
	        }

	        var info = new DirectoryInfo(absolutePath);
	        return new ObjectInfo(ObjectType.Folder, info.Name, 0, info.LastWriteTime, null);
        }

        public virtual void Dispose()
		{
			// The temp folder and everything in it are deleted recursively. After this, files
			// cannot be created at GetTempPath paths until the folder exists again.
			if (Directory.Exists(TempFolder))
			{
				Directory.Delete(TempFolder, true);
			}
		}
    }
}
