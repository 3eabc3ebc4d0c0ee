/*
 * Declares file and folder operations in two forms: relative paths handled by the Data methods and
 * GetDataPath, and absolute paths used as given. It also lists entries, reads object info, moves
 * files, sets modification times, reads and writes text, and gives a temp path. Being IDisposable,
 * it is disposed by whoever owns it.
 */
using System;
using System.Collections.Generic;

namespace BrabeNix.FileStorage
{
    public interface IFileStorageService : IDisposable
    {
        string GetDataPath(string relativePath);
        string GetLocalPath(string fileName);
        bool DataFileExists(string relativePath);
        bool DataFolderExists(string relativePath);

        bool FileExists(string absolutePath);
        bool FolderExists(string absolutePath);
        void DeleteFile(string absolutePath);
        void DeleteFolder(string absolutePath);

        List<string> ListAbsoluteFilesEntries(string absolutePath);

        List<string> ListDataFilesEntries(string relativePath);
        List<string> ListDataFolderEntries(string relativePath);

        ObjectInfo GetDataFileInfo(string relativePath);

        ObjectInfo GetDataFolderInfo(string relativePath);

        /// <summary>
        /// Whether a move may replace a file already at the new path is left to the caller through
        /// overrideExisting.
        /// </summary>
        void MoveFile(string oldAbsolutePath, string newAbsolutePath, bool overrideExisting);
        void SetModificationTime(string absolutePath, DateTimeOffset lastModified);
        string ReadAllText(string absolutePath);
        string GetTempPath();
        void WriteAllText(string absolutePath, string content);
        void EnsureParentPathExists(string absolutePath);

        void CreateDataFolder(string relativePath);
    }
}
