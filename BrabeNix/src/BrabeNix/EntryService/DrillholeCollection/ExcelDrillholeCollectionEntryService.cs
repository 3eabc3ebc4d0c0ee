/*
 * Stores drillhole collections as Excel workbooks in a drillholes folder inside the app path, and
 * supplies the listing, existence, load and save steps that the base drillhole collection service
 * builds on. Every project path is resolved through GetDrillholePath, which rejects paths that
 * resolve outside that folder, and a file name without a dot gets .xlsx appended. Saving writes
 * one sheet per table with NPOI. Loading reads the workbook back with ExcelDataReader and matches
 * sheets to table roles by name prefix, so the sheet names chosen on save decide how tables are
 * found on load.
 */
using ExcelDataReader;
using Microsoft.Extensions.Logging;
using BrabeNix.BlobTransfer;
using BrabeNix.Common;
using BrabeNix.DrillholeCollection;
using BrabeNix.FileStorage;
using BrabeNix.NexusBackendComms;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace BrabeNix.EntryService.DrillholeCollection
{
    public class ExcelDrillholeCollectionEntryService : BaseDrillholeCollectionEntryService, IContentEntryService
    {
        private const string DrillholeCollectionFolder = "drillholes";

       

        private readonly IStorageConfiguration _storageConfiguration;
        private readonly IFileStorageService _fileStorageService;

        /// <summary>
        /// Root folder for all workbooks, recomputed from the storage configuration on each access.
        /// </summary>
        private string DrillholePath => Path.Combine(_storageConfiguration.AppPath, DrillholeCollectionFolder);


        public ExcelDrillholeCollectionEntryService(
            INexusCommsService nexusCommsService, 
            IDrillholeCollectionConfig drillHoleCollectionConfig,
            IDrillholeCollectionDataProcessor dataProcessor,
            IStorageConfiguration storageConfiguration,
            IFileStorageService fileStorageService,
            ILogger logger = null) : 
            base(nexusCommsService,drillHoleCollectionConfig, dataProcessor, logger)
        {
            _storageConfiguration = storageConfiguration;
            _fileStorageService = fileStorageService;
        }

        public override Task<IEnumerable<ProjectEntry>> GetEntriesAsync(string projectPath)
        {
            // GetDrillholePath throws ArgumentException for a path outside the root, and because
            // this method is not async the exception reaches the caller directly rather than
            // through the task. Each listed file is passed through RemovePath with the root before
            // it becomes a DrillholeCollection entry.
            var projectEntries = _fileStorageService.ListAbsoluteFilesEntries(GetDrillholePath(projectPath))
                                                    .Select(o => o.RemovePath(DrillholePath))
                                                    .Select(f => new ProjectEntry(f, ObjectType.DrillholeCollection))
                                                    .ToList();

            return Task.FromResult((IEnumerable<ProjectEntry>)projectEntries);
        }
        public override Task<bool> EntryExistsAsync(string projectPath)
        {
            // Checks the same .xlsx-suffixed path that a save writes to.
            return Task.FromResult(_fileStorageService.FileExists(GetDrillholeFilePath(projectPath)));
        }
        public override Task<ProjectEntry> GetEntryAsync(string projectPath)
        {
            // Does not touch storage: the entry always carries size 1 and the current UTC time,
            // whether or not the file exists.
            return Task.FromResult( new ProjectEntry(projectPath,
                                                     new ObjectInfo(ObjectType.DrillholeCollection,
                                                                    projectPath.GetNameFromPath(),
                                                                    1,
                                                                    DateTimeOffset.UtcNow)));
        }

        private string GetDrillholePath(string projectPath = "")
        {
            // Path.Combine returns projectPath alone when it is rooted, so the check below also
            // covers absolute paths.
            var drillholePath = Path.Combine(DrillholePath, projectPath);

            var basePath = Path.GetFullPath(DrillholePath);
            var fullPath = Path.GetFullPath(drillholePath);
            var basePathWithSeparator = basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal)
                ? basePath
                : basePath + Path.DirectorySeparatorChar;

            // Full paths are compared so that .. segments are resolved first. The separator is
            // appended before the prefix test so a sibling folder does not pass: with root
            // /app/drillholes, the path ../drillholes2/x resolves to /app/drillholes2/x, which
            // starts with /app/drillholes but not with /app/drillholes/, and is rejected. An empty
            // projectPath equals the root and is allowed. The comparison is ordinal, so case
            // differences count.
            if (!string.Equals(fullPath, basePath, StringComparison.Ordinal) &&
                !fullPath.StartsWith(basePathWithSeparator, StringComparison.Ordinal))
            {
                throw new ArgumentException("The project path must stay within the drillhole folder.", nameof(projectPath));
            }

            // Returns the combined path rather than the normalized full path.
            return drillholePath;
        }

        /// <summary>
        /// Resolves the workbook file for a project path the same way a save names it: a name with
        /// no dot gets ".xlsx" appended.
        /// </summary>
        private string GetDrillholeFilePath(string projectPath)
        {
            // Example: a name holes becomes holes.xlsx, while holes.v2 already has a dot and is
            // left as it is.
            var filePath = GetDrillholePath(projectPath);
            return filePath.GetNameFromPath().Contains(".") ? filePath : filePath + ".xlsx";
        }

        protected override DrillholeCollectionData GetDrillholeCollectionData(ProjectEntry projectEntry)
        {
            var drillholePath = GetDrillholeFilePath(projectEntry.ProjectPath);

            // The entry name serves as both the collection name and its description.
            return GetDrillholeDataContentFromExcel(drillholePath, projectEntry.Name, projectEntry.Name);
        }

        protected override bool SaveDrillholeCollectionData(string projectPath, DrillholeCollectionData drillholeCollectionData)
        {
            try
            {
                // Resolved the same way as in GetDrillholeFilePath; a path outside the root throws
                // inside the try and is reported as false.
                var filePath = GetDrillholePath(projectPath);
                if (!filePath.GetNameFromPath().Contains("."))
                {
                    filePath += ".xlsx";
                }

                // FileMode.Create overwrites an existing workbook. No folder is created, so a
                // missing parent directory throws and the save returns false.
                using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    NPOI.SS.UserModel.IWorkbook workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();

                    // Sheet names start with the prefixes GetDrillholeDataContentFromExcel looks
                    // for, so a saved workbook loads back into the same roles.
                    var excelSheet = workbook.CreateSheet("COLLAR");
                    WriteTableToSheet(drillholeCollectionData.CollarTable, excelSheet);

                    excelSheet = workbook.CreateSheet("SURVEY");
                    WriteTableToSheet(drillholeCollectionData.SurveyTable, excelSheet);

                    for (int i = 0; i < drillholeCollectionData.EventTableList.Count; i++)
                    {

                        // A single table gets the plain name, and several are numbered from zero;
                        // for example, two event tables become EVENT_0 and EVENT_1.
                        excelSheet = workbook.CreateSheet(drillholeCollectionData.EventTableList.Count == 1 ? "EVENT" : $"EVENT_{i}");
                        WriteTableToSheet(drillholeCollectionData.EventTableList[i], excelSheet);
                    }

                    for (int i = 0; i < drillholeCollectionData.IntervalTableList.Count; i++)
                    {
                        excelSheet = workbook.CreateSheet(drillholeCollectionData.IntervalTableList.Count == 1 ? "INTERVAL" : $"INTERVAL_{i}");
                        WriteTableToSheet(drillholeCollectionData.IntervalTableList[i], excelSheet);
                    }
                    // save the workbook
                    workbook.Write(fileStream, false);

                }

            }
            catch (Exception e)
            {
                Logger?.LogError(e, "Error saving drillhole collection data");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes a header row of column names at row 0 and one row per DataRow from row 1, so a
        /// table with 3 rows fills sheet rows 0 to 3. The header row is what UseHeaderRow reads on
        /// load.
        /// </summary>
        private void WriteTableToSheet(DataTable table, NPOI.SS.UserModel.ISheet excelSheet)
        {
            var columnNames = new List<string>();
            // then the header
            var headerRow = excelSheet.CreateRow(0);

            var columnIndex = 0;

            foreach (DataColumn column in table.Columns)
            {
                columnNames.Add(column.ColumnName);
                headerRow.CreateCell(columnIndex).SetCellValue(column.ColumnName);
                columnIndex++;
            }

            // then the data start from row 1.
            var rowIndex = 1;

            foreach (DataRow dsrow in table.Rows)
            {
                headerRow = excelSheet.CreateRow(rowIndex);

                var cellIndex = 0;

                foreach (var col in columnNames)
                {
                    var cell = headerRow.CreateCell(cellIndex);
                    // use the datatype to determine how to write
                    if (dsrow[col] is DateTime)
                    {
                        var date = (DateTime)dsrow[col];
                        cell.SetCellValue(date.ToString("d"));
                        cell.SetCellType(NPOI.SS.UserModel.CellType.String);
                    }
                    else if (dsrow[col] is double)
                    {
                        // Doubles and ints become numeric cells; types not listed here, such as
                        // decimal or long, fall through to the string branch.
                        var value = (double)dsrow[col];
                        cell.SetCellValue(value);
                        cell.SetCellType(NPOI.SS.UserModel.CellType.Numeric);
                    }
                    else if (dsrow[col] is int)
                    {
                        var value = (int)dsrow[col];
                        cell.SetCellValue(value);
                        cell.SetCellType(NPOI.SS.UserModel.CellType.Numeric);
                    }
                    else if (dsrow[col] is bool)
                    {
                        var value = (bool)dsrow[col];
                        cell.SetCellValue(value);
                        cell.SetCellType(NPOI.SS.UserModel.CellType.Boolean);
                    }
                    else
                    {
                        // Any other value is written as text, including DBNull, whose ToString
                        // gives an empty string.
                        cell.SetCellValue(dsrow[col].ToString());
                        cell.SetCellType(NPOI.SS.UserModel.CellType.String);
                    }
                    cellIndex++;
                }

                rowIndex++;
            }
        }

        private DrillholeCollectionData GetDrillholeDataContentFromExcel(string filePath, string name, string description)
        {
            // File.Open throws if the workbook is missing, and nothing in this method catches it.
            using (var stream = File.Open(filePath, FileMode.Open, FileAccess.Read))
            {
                using (var reader = ExcelReaderFactory.CreateReader(stream))
                {
                    // UseHeaderRow turns each sheet's first row into column names, matching what
                    // WriteTableToSheet writes.
                    var result = reader.AsDataSet(new ExcelDataSetConfiguration
                    {
                        ConfigureDataTable = _ => new ExcelDataTableConfiguration
                        {
                            UseHeaderRow = true
                        }
                    });

                    DataTable collarDT = null;
                    DataTable surveyDT = null;
                    List<DataTable> eventDTList = new List<DataTable>();
                    List<DataTable> intervalDTList = new List<DataTable>();

                    // Sheets are classified by case-insensitive name prefix, and unmatched sheets
                    // are ignored. When there are several collar or survey sheets, only the last
                    // one is kept; event and interval sheets are all kept in workbook order. A
                    // missing collar or survey sheet leaves null for that table.
                    foreach (DataTable table in result.Tables)
                    {
                        if (table.TableName.StartsWith("collar", StringComparison.InvariantCultureIgnoreCase))
                        {
                            collarDT = table;
                            continue;
                        }

                        if (table.TableName.StartsWith("survey", StringComparison.InvariantCultureIgnoreCase))
                        {
                            surveyDT = table;
                            continue;
                        }

                        if (table.TableName.StartsWith("event", StringComparison.InvariantCultureIgnoreCase))
                        {
                            eventDTList.Add(table);
                            continue;
                        }

                        if (table.TableName.StartsWith("interval", StringComparison.InvariantCultureIgnoreCase))
                        {
                            intervalDTList.Add(table);
                            continue;
                        }
                    }

                    return new DrillholeCollectionData(name,
                                                       description,
                                                       DrillholeCollectionConfig,
                                                       collarDT as DataTable,
                                                       surveyDT,
                                                       eventDTList,
                                                       intervalDTList);
                }
            }
        }
    }
}
