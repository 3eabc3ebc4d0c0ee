/*
 * Final step of obtaining a file: moves the downloaded temp file to the project path inside the
 * data folder, replacing any existing file, and refuses paths that resolve outside that folder.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Google.Protobuf.WellKnownTypes;
using Hub.Api.Mm.V1;
using Hub.Api.Mm.V1.Dataset;
using Hub.Api.Mm.V1.Publish;
using BrabeNix.BlobTransfer;
using BrabeNix.FileStorage;

namespace BrabeNix.EntryService.FileSystem
{
    public class FileEntryService : DefaultFileEntryService
    {
        public FileEntryService(IFileStorageService fileStorageService, IBlobTransferService blobTransferService) : base(fileStorageService, blobTransferService)
        {
        }

        protected override Task<bool> HandleObtainedEntityAsync(string projectPath, string tempPath, ObjectInfo objectInfo, ReferencedEntity referencedEntity)
        {
	        var datasetPath = _fileStorageService.GetDataPath(projectPath);
	        // GetDataPath returns rooted paths unchanged and GetFullPath resolves ".." segments,
	        // so this check is what stops a project path such as "../x" or an absolute path from
	        // landing outside the data folder.
	        if (!IsWithinDataFolder(datasetPath))
	        {
		        return Task.FromResult(false);
	        }
	        _fileStorageService.EnsureParentPathExists(datasetPath);
	        _fileStorageService.MoveFile(tempPath, datasetPath, true);
	        return Task.FromResult(true);
        }

        private bool IsWithinDataFolder(string path)
        {
	        var basePath = Path.GetFullPath(_fileStorageService.GetDataPath(string.Empty));
	        // The trailing separator stops sibling prefixes from matching: with base "/app/data/",
	        // the path "/app/data2/f" fails StartsWith, while "/app/data/f" passes.
	        if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
	        {
		        basePath += Path.DirectorySeparatorChar;
	        }

	        return Path.GetFullPath(path).StartsWith(basePath, StringComparison.Ordinal);
        }
    }
}
