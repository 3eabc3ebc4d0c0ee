/*
 * Abstract base that maps files in the data folder to project entries and hub entities, and moves
 * their contents as blobs. Lookups go through the file storage service and return completed tasks.
 * Publishing uploads the local file under the blob id found in the modified entity. Obtaining
 * downloads the referenced blob into a fresh temp file, copies the remote modification time onto
 * it, and passes it to HandleObtainedEntityAsync, which decides where it goes. The push and pull
 * steps are virtual so subclasses can wrap the transfers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf.WellKnownTypes;
using Hub.Api.Mm.V1;
using Hub.Api.Mm.V1.Dataset;
using Hub.Api.Mm.V1.Geometry;
using Hub.Api.Mm.V1.Publish;
using BrabeNix.BlobTransfer;
using BrabeNix.FileStorage;

namespace BrabeNix.EntryService.FileSystem
{
    public abstract class DefaultFileEntryService : IContentEntryService, IEntryService
    {
        /// <summary>
        /// Protected so subclasses such as FileEntryService can resolve and move files themselves.
        /// </summary>
        protected IFileStorageService _fileStorageService;
        protected IBlobTransferService _blobTransferService;
        
        /// <summary>
        /// Called only after the blob has been fully written to tempPath and its modification time
        /// set; its result becomes the result of PostObtainEntityAsync.
        /// </summary>
        protected abstract Task<bool> HandleObtainedEntityAsync(string projectPath, string tempPath, ObjectInfo objectInfo, ReferencedEntity referencedEntity);

        protected DefaultFileEntryService(IFileStorageService fileStorageService, IBlobTransferService blobTransferService)
        {
            _fileStorageService = fileStorageService;
            _blobTransferService = blobTransferService;
        }

        public virtual bool CanHandle(ObjectType objectType, string objectSubType = null)
        {
            return objectType == ObjectType.File;
        }

        /// <summary>
        /// Returns null when no file exists at the path; the work is synchronous and wrapped in a
        /// completed task.
        /// </summary>
        public Task<ProjectEntry> GetEntryAsync(string projectPath)
        {
            ProjectEntry projectEntry = null;
            if (_fileStorageService.DataFileExists(projectPath))
            {
                projectEntry = new ProjectEntry(projectPath, ObjectType.File);
                projectEntry.ObjectInfo = _fileStorageService.GetDataFileInfo(projectPath);
            }

            return Task.FromResult(projectEntry);
        }

        public Task<IEnumerable<ProjectEntry>> GetEntriesAsync(string projectPath)
        {
	        // Each listed path becomes a File entry whose placeholder ObjectInfo is then replaced
	        // with the file's real name, size and write time.
	        var projectEntries = _fileStorageService.ListDataFilesEntries(projectPath).Select(f => new ProjectEntry(f, ObjectType.File)).ToList();
	        foreach (var projectEntry in projectEntries)
	        {
		        projectEntry.ObjectInfo = _fileStorageService.GetDataFileInfo(projectEntry.ProjectPath);
	        }
	 
	        return Task.FromResult(projectEntries.AsEnumerable());
        }

        public Task<bool> EntryExistsAsync(string projectPath)
        {
	        return Task.FromResult(_fileStorageService.DataFileExists(projectPath));
        }

        /// <summary>
        /// Returns null for a missing file; otherwise a new blob dataset entity is built on each
        /// call.
        /// </summary>
        public Task<Entity> GetEntityAsync(string projectPath)
        {
            Entity entity = null;
            if (_fileStorageService.DataFileExists(projectPath))
            {
                var objectInfo = _fileStorageService.GetDataFileInfo(projectPath);
                entity = GetDatasetEntity(projectPath, objectInfo);
            }

            return Task.FromResult(entity);
        }
        
        public async Task<bool> PrePublishEntityAsync(string projectPath, Entity modifiedEntity)
        {
            var success = false;
            try
            {
                var projectEntry = await GetEntryAsync(projectPath);
            
                // Only a BlobReference dataset can be published; the blob id comes from the
                // modified entity.
                if (!modifiedEntity.Dataset.Obj.TryUnpack<BlobReference>(out var datasetBlob))
                {
                    throw new InvalidOperationException("Invalid dataset blob entity");
                }

                // FileShare.ReadWrite lets other handles keep the file open for reading or writing
                // while it is uploaded.
                using (var readStream = new FileStream(_fileStorageService.GetDataPath(projectPath), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // The size passed is the length recorded by GetEntryAsync, read before the
                    // stream was opened.
                    await HandlePushBlobAsync(datasetBlob.Id, readStream, projectEntry.ObjectInfo.Size);
                }
                
                success = true;
            }
            catch
            {
                success = false;
            }

            return success;
        }

        protected virtual async Task HandlePushBlobAsync(string blobId, FileStream readStream, ulong size)
        {
            await _blobTransferService.PushBlobAsync(blobId, readStream, size);
        }

        public async Task<bool> PostObtainEntityAsync(string projectPath, ObjectInfo objectInfo, ReferencedEntity referencedEntity)
        {
            // A plain BlobReference is accepted directly, and a Shape is accepted through its
            // BlobReference; any other dataset gives false before anything touches the disk.
            if (!referencedEntity.Entity.Dataset.Obj.TryUnpack<BlobReference>(out var blobReference))
            {
                if (!referencedEntity.Entity.Dataset.Obj.TryUnpack<Shape>(out var shape))
                {
                    return false;
                }

                blobReference = shape.BlobReference;
            }

            var result = false;
            try
            {
                var tempPath = _fileStorageService.GetTempPath();
                // CreateNew throws if the file already exists; GetTempPath names each file with a
                // new GUID.
                using (var writeStream = new FileStream(tempPath, FileMode.CreateNew))
                {
                    await HandlePullBlobAsync(blobReference, writeStream);
                }
                // The stream is closed first, so the download is complete and the handle released
                // before the timestamp is set and the subclass moves the file.
                _fileStorageService.SetModificationTime(tempPath, objectInfo.LastModified);
                result = await HandleObtainedEntityAsync(projectPath, tempPath, objectInfo, referencedEntity);
            }
            catch
            {
                result = false;
            }
			
            return result;
        }

        protected virtual async Task HandlePullBlobAsync(BlobReference blobReference, FileStream writeStream)
        {
            await _blobTransferService.PullBlobAsync(blobReference.Id, writeStream);
        }

        private Entity GetDatasetEntity(string projectPath, ObjectInfo objectInfo)
        {
	        // Each call makes a new GUID, so two calls for the same file produce different blob
	        // ids.
	        var newBlobId = Guid.NewGuid().ToString();
			
	        var datasetBlob = new BlobReference()
	        {
		        Id = newBlobId
	        };

	        var entity = objectInfo.ToEntity();
	        // The Blob type is set both on the dataset and on its DatasetInfo.
	        entity.Dataset = new Dataset
	        {
		        Type = DatasetType.Blob,
		        Obj = Any.Pack(datasetBlob),
		        DatasetInfo = new DatasetInfo
		        {
			        Type = DatasetType.Blob
		        }
	        };

	        return entity;
        }
    }
}
