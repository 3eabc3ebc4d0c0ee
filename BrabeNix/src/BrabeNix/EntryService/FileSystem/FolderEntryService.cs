/*
 * Lists and checks project folders under the data folder; each listed subfolder becomes a Folder
 * entry that carries its real folder info.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrabeNix.FileStorage;

namespace BrabeNix.EntryService.FileSystem
{
	public class FolderEntryService: IEntryService
	{
		private IFileStorageService _fileStorageService;
		
		public FolderEntryService(IFileStorageService fileStorageService)
		{
			_fileStorageService = fileStorageService;
		}

		public Task<IEnumerable<ProjectEntry>> GetEntriesAsync(string projectPath)
		{
			// A missing folder gives an empty list, because ListDataFolderEntries checks that the
			// folder exists first.
			var projectEntries = _fileStorageService.ListDataFolderEntries(projectPath).Select(f => new ProjectEntry(f, ObjectType.Folder)).ToList();
			foreach (var projectEntry in projectEntries)
			{
				projectEntry.ObjectInfo = _fileStorageService.GetDataFolderInfo(projectEntry.ProjectPath);
			}
		 
			return Task.FromResult(projectEntries.AsEnumerable());
		}

		public Task<bool> EntryExistsAsync(string projectPath)
		{
			return Task.FromResult(_fileStorageService.DataFolderExists(projectPath));
		}
    }
}
