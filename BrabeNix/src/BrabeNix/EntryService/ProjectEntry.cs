/*
 * A node in the project tree, made from a path and its object info.
 */
using System.Collections.Generic;

namespace BrabeNix.EntryService
{
	public class ProjectEntry
	{
		public List<string> Location { get; private set; } = new List<string>();

		public ProjectEntry(string projectPath, ObjectInfo objectInfo)
		{
			ProjectPath = projectPath;
			// Name and Location are derived once here, so assigning ProjectPath later does not
			// update them.
			Name = projectPath.GetNameFromPath();
			Location = projectPath.GetParentPathsParts();
			ObjectInfo = objectInfo;
		}
		
		public ProjectEntry(string projectPath, ObjectType objectType): this(projectPath, new ObjectInfo(objectType))
		{
		}

		public ObjectInfo ObjectInfo { get; set; }
		public string Name { get; private set; }
		public string ProjectPath { get; set; }
		/// <summary>
		/// Reads through ObjectInfo, which must therefore be non-null; GetDataFileInfo and
		/// GetDataFolderInfo can return null.
		/// </summary>
		public ObjectType EntryType => ObjectInfo.ObjectType;
	}
}
