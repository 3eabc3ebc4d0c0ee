// Stand-in for the ExcelDataReader.DataSet package, which the package source here does not serve:
// AsDataSet over ExcelDataReader with the configuration members the SDK sets.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ExcelDataReader
{
    public class ExcelDataSetConfiguration
    {
        /// <summary>
        /// Called once per sheet, before the sheet is read.
        /// </summary>
        public Func<IExcelDataReader, ExcelDataTableConfiguration> ConfigureDataTable { get; set; }
    }

    public class ExcelDataTableConfiguration
    {
        /// <summary>
        /// When true the first row gives the column names; empty or repeated names get a
        /// "Column" name of their position.
        /// </summary>
        public bool UseHeaderRow { get; set; }
    }

    public static class ExcelDataReaderExtensions
    {
        /// <summary>
        /// One table per sheet, named after the sheet. A column whose values all share one type
        /// gets that type; any other column holds objects.
        /// </summary>
        public static DataSet AsDataSet(this IExcelDataReader reader, ExcelDataSetConfiguration configuration = null)
        {
            var dataSet = new DataSet();
            do
            {
                var tableConfiguration = configuration?.ConfigureDataTable?.Invoke(reader) ?? new ExcelDataTableConfiguration();
                var rows = new List<object[]>();
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    for (int i = 0; i < row.Length; i++)
                        row[i] = reader.GetValue(i);
                    rows.Add(row);
                }
                dataSet.Tables.Add(ToTable(reader.Name, rows, tableConfiguration.UseHeaderRow));
            } while (reader.NextResult());
            return dataSet;
        }

        private static DataTable ToTable(string name, List<object[]> rows, bool useHeaderRow)
        {
            var table = new DataTable(name);
            var width = rows.Count == 0 ? 0 : rows.Max(r => r.Length);
            var header = useHeaderRow && rows.Count > 0 ? rows[0] : new object[0];
            var data = useHeaderRow ? rows.Skip(1).ToList() : rows;
            for (int i = 0; i < width; i++)
            {
                var columnName = i < header.Length ? Convert.ToString(header[i]) : null;
                if (string.IsNullOrEmpty(columnName) || table.Columns.Contains(columnName))
                    columnName = "Column" + i;
                var types = data.Select(r => i < r.Length ? r[i] : null).Where(v => v != null).Select(v => v.GetType()).Distinct().ToList();
                table.Columns.Add(columnName, types.Count == 1 ? types[0] : typeof(object));
            }
            foreach (var row in data)
                table.Rows.Add(Enumerable.Range(0, width).Select(i => i < row.Length && row[i] != null ? row[i] : DBNull.Value).ToArray());
            return table;
        }
    }
}
