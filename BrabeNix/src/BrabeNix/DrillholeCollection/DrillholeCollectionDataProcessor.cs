/*
 * Reads a drillhole Structure and builds empty DataTables from it: one collar table, an optional
 * survey table, and lists of event and interval tables. Every table starts with the hole id
 * columns. Rows are then added one hole at a time through ProcessHole. The intended order is
 * GetHoleIdFieldNames, GetHoleIdColumnDefinitions, the table getters, then ProcessHole for each
 * hole with the same field names and tables. Each table's ExtendedProperties map attribute ids to
 * column names so values can be routed into columns. Datasheet tables also keep their datasheet id
 * there, so each one can be matched to the corresponding datasheet of a hole.
 */
using Lanbedex.Drillhole.V2;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BrabeNix.DrillholeCollection
{
    public interface IDrillholeCollectionDataProcessor
    {
        List<string> GetHoleIdFieldNames(Structure structure);
        List<ColumnDefinition> GetHoleIdColumnDefinitions(List<string> holeIdFieldNames);
        DataTable GetCollarTable(IEnumerable<ColumnDefinition> holeIdColumnDefinitions, Structure structure);
        DataTable GetSurveyTable(IEnumerable<ColumnDefinition> holeIdColumnDefinitions, Structure structure, string azimuthColumnName, string inclinationColumnName, string depthColumnName);
        List<DataTable> GetEventTables(IEnumerable<ColumnDefinition> holeIdColumnDefinitions, Structure structure, string depthColumnName);
        List<DataTable> GetIntervalTables(IEnumerable<ColumnDefinition> holeIdColumnDefinitions, Structure structure, string depthFromColumnName, string depthToColumnName);
        void ProcessHole(Hole hole, List<string> holeIdFields, DataTable collarTable, DataTable surveyTable, List<DataTable> eventTableList, List<DataTable> intervalTableList);
    }

    internal class DrillholeCollectionDataProcessor : IDrillholeCollectionDataProcessor
    {
        /// <summary>
        /// Key in a table's ExtendedProperties that holds the datasheet id; it lives in the same
        /// dictionary as the attribute-id-to-column-name entries.
        /// </summary>
        const string DataSheetIdPropertyTag = "DatasheetId";
        public List<string> GetHoleIdFieldNames(Structure structure)
        {
            // A missing HoleIdDefinition yields null here. Null and empty both fall back to a
            // single "HOLE" field; for example, entries SITE and HOLE give ["SITE", "HOLE"].
            var holeIdFields = structure.Definition.HoleIdDefinition?.Entries.Select(x => x.IdComponentName).ToList();
            if (holeIdFields == null || holeIdFields.Count == 0)
            {
                holeIdFields = new List<string> { "HOLE" };
            }
            return holeIdFields;
        }
        public List<ColumnDefinition> GetHoleIdColumnDefinitions(List<string> holeIdFieldNames)
        {
            // Each hole id column is typed string, and its Id equals its Name. An incoming
            // attribute therefore lands in it only if the attribute id is that same field name.
            var holeIdColumnDefinition = holeIdFieldNames.Select(fieldName => new ColumnDefinition
            {
                Name = fieldName,
                Id = fieldName,
                Type = typeof(string)
            }).ToList();
            return holeIdColumnDefinition;
        }

        public DataTable GetCollarTable(IEnumerable<ColumnDefinition> holeIdColumnDefinitions, Structure structure)
        {
            // ColumnDefinition does not override Equals, so Union removes only identical
            // instances. Removal of repeated names or ids is left to GetDataTable.
            var collarColumnDefinitions = structure.Definition.Collar.Attributes.Attributes.Select(x => x.ToColumnDefinition()).ToList();
            var table = GetDataTable(holeIdColumnDefinitions.Union(collarColumnDefinitions));
            // The collar table gets no datasheet id entry, because ProcessHole fills it straight
            // from hole.Collar.
            table.TableName = structure.Definition.Name;
            return table;
        }
        public DataTable GetSurveyTable(IEnumerable<ColumnDefinition> holeIdColumnDefinitions, Structure structure, string azimuthColumnName, string inclinationColumnName, string depthColumnName)
        {
            // The first datasheet carrying a Survey feature is used; with none, the result is null
            // and ProcessHole skips the survey table.
            var surveyDefinition = structure.DataSheetDefinitions.FirstOrDefault(definition => definition.Features.Any(x => x.FeatureCase == DatasheetDefinition.Types.Feature.FeatureOneofCase.Survey));
            if (surveyDefinition is null)
            {
                return null;
            }
            var surveyAttributeColumnDefinitions = surveyDefinition.Attributes.Attributes.Select(x => x.ToColumnDefinition()).ToList();
            var surveyFeature = surveyDefinition.Features.First(x => x.FeatureCase == DatasheetDefinition.Types.Feature.FeatureOneofCase.Survey);
            // Azimuth, inclination and depth take caller-chosen names and double type, with ids
            // taken from the definition so that values route to them. Because they come before the
            // sheet's own attributes, GetDataTable keeps these entries whenever an attribute
            // repeats one of their ids or names.
            var surveyColumnDefinitions = new List<ColumnDefinition>
            {
                new ColumnDefinition{Name=azimuthColumnName,Id=surveyFeature.Survey.AzimuthAttribute.Id,Type=typeof(double) },
                new ColumnDefinition{Name=inclinationColumnName,Id=surveyFeature.Survey.InclinationAttribute.Id,Type=typeof(double) },
                new ColumnDefinition{Name=depthColumnName,Id=surveyDefinition.Classification.Depth.Depth.Id,Type=typeof(double) }
            };
            var table = GetDataTable(holeIdColumnDefinitions.Union(surveyColumnDefinitions).Union(surveyAttributeColumnDefinitions));
            table.TableName = surveyDefinition.Name;
            // ProcessHole reads this value back with a string cast and compares it to each hole
            // datasheet's Id.ToString().
            table.ExtendedProperties.Add(DataSheetIdPropertyTag, surveyDefinition.DatasheetId.Id);
            return table;
        }
        public List<DataTable> GetEventTables(IEnumerable<ColumnDefinition> holeIdColumnDefinitions, Structure structure, string depthColumnName)
        {
            // An event sheet is any non-survey datasheet with a Depth classification. Interval
            // sheets are selected by a separate filter, so one sheet can qualify for both lists.
            var events = structure.DataSheetDefinitions
                .Where(definition => !definition.Features.Any(b => b.FeatureCase == DatasheetDefinition.Types.Feature.FeatureOneofCase.Survey) 
                && definition.Classification?.Depth != null)
                .ToList();
            var eventList = events.Select(definition => GetEventTable(holeIdColumnDefinitions, definition, depthColumnName))
                .ToList();
            return eventList;
        }

        public List<DataTable> GetIntervalTables(IEnumerable<ColumnDefinition> holeIdColumnDefinitions, Structure structure, string depthFromColumnName, string depthToColumnName)
        {
            var intervals = structure.DataSheetDefinitions
                .Where(definition => definition.Classification?.DepthInterval != null)
                .ToList();
            var intervalList = intervals.Select(definition => GetIntervalTable(holeIdColumnDefinitions, definition, depthFromColumnName, depthToColumnName))
                .ToList();
            return intervalList;
        }

        DataTable GetEventTable(IEnumerable<ColumnDefinition> holeIdColumnDefinitions, DatasheetDefinition eventSheetDefinition, string depthColumnName)
        {
            var eventColumnDefinitions = eventSheetDefinition?.Attributes.Attributes.Select(x => x.ToColumnDefinition()).ToList();
            var eventDepthColumnDefinitions = new List<ColumnDefinition>
            {
                new ColumnDefinition{Name=depthColumnName,Id=eventSheetDefinition.Classification.Depth.Depth.Id,Type=typeof(double)},
            };
            var table = GetDataTable(holeIdColumnDefinitions.Union(eventDepthColumnDefinitions).Union(eventColumnDefinitions));
            table.TableName = eventSheetDefinition.Name;
            table.ExtendedProperties.Add(DataSheetIdPropertyTag, eventSheetDefinition.DatasheetId.Id);
            return table;
        }
        DataTable GetIntervalTable(IEnumerable<ColumnDefinition> holeIdColumnDefinitions, DatasheetDefinition intervalSheetDefinition, string depthFromColumnName, string depthToColumnName)
        {
            var intervalColumnDefinitions = intervalSheetDefinition?.Attributes.Attributes.Select(x => x.ToColumnDefinition()).ToList();
            var intervalDepthColumnDefinitions = new List<ColumnDefinition>
            {
                new ColumnDefinition{Name=depthFromColumnName,Id=intervalSheetDefinition.Classification.DepthInterval.DepthFrom.Id,Type=typeof(double)},
                new ColumnDefinition{Name=depthToColumnName,Id=intervalSheetDefinition.Classification.DepthInterval.DepthTo.Id,Type=typeof(double)},
            };
            var table = GetDataTable(holeIdColumnDefinitions.Union(intervalDepthColumnDefinitions).Union(intervalColumnDefinitions));
            table.TableName = intervalSheetDefinition.Name;
            // The id is stored as its ToString() form, which is the same form ProcessHole compares
            // against.
            table.ExtendedProperties.Add(DataSheetIdPropertyTag, intervalSheetDefinition.DatasheetId.Id.ToString());
            return table;
        }

        /// <summary>
        /// Goes through the definitions in order and keeps the first one seen for each name and
        /// each id. A definition is skipped if either its name or its id is already taken. For
        /// example, (HOLE, HOLE), (DEPTH, a1), (Depth, a1) yields columns HOLE and DEPTH only. A
        /// null sequence gives a table with no columns.
        /// </summary>
        DataTable GetDataTable(IEnumerable<ColumnDefinition> columnDefinitions)
        {
            var columnNameSet = new HashSet<string>();
            var columnIdSet = new HashSet<string>();
            var table = new DataTable();
            if (columnDefinitions != null)
            {
                foreach (var columnInfo in columnDefinitions)
                {
                    if (!columnNameSet.Contains(columnInfo.Name) && !columnIdSet.Contains(columnInfo.Id))
                    {
                        table.Columns.Add(columnInfo.Name, columnInfo.Type);
                        // This id-to-name entry is what ProcessHoleTable uses to find the column
                        // for each attribute value.
                        table.ExtendedProperties.Add(columnInfo.Id, columnInfo.Name);
                        columnNameSet.Add(columnInfo.Name);
                        columnIdSet.Add(columnInfo.Id);
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// The collar always yields one row per hole. Each datasheet table takes rows only from the
        /// first hole datasheet whose id string equals the table's stored id. A table with no match
        /// gets no rows for this hole.
        /// </summary>
        public void ProcessHole(Hole hole, List<string> holeIdFields, DataTable collarTable, DataTable surveyTable, List<DataTable> eventTableList, List<DataTable> intervalTableList)
        {
            // A single AttributeValues is wrapped by params into a one-element array, giving
            // exactly one collar row.
            ProcessHoleTable(hole, holeIdFields, collarTable, hole.Collar.AttributeValues);
            if (surveyTable != null)
            {
                // This array is passed in normal form, so it gives one row per AttributeValues
                // entry, or none when it is null.
                var surveyValuesCollection = hole.DataSheets.FirstOrDefault(x => x.DatasheetId.Id.ToString() == (string)surveyTable.ExtendedProperties[DataSheetIdPropertyTag])?.AttributeValues.ToArray();
                ProcessHoleTable(hole, holeIdFields, surveyTable, surveyValuesCollection);
            }
            foreach (var eventTable in eventTableList)
            {
                var eventValuesCollection = hole.DataSheets.FirstOrDefault(x => x.DatasheetId.Id.ToString() == (string)eventTable.ExtendedProperties[DataSheetIdPropertyTag])?.AttributeValues.ToArray();
                ProcessHoleTable(hole, holeIdFields, eventTable, eventValuesCollection);
            }
            foreach (var intervalTable in intervalTableList)
            {
                var intervalValuesCollection = hole.DataSheets.FirstOrDefault(x => x.DatasheetId.Id.ToString() == (string)intervalTable.ExtendedProperties[DataSheetIdPropertyTag])?.AttributeValues.ToArray();
                ProcessHoleTable(hole, holeIdFields, intervalTable, intervalValuesCollection);
            }
        }

        /// <summary>
        /// Each AttributeValues becomes one new row appended to the table. Attribute values go
        /// first, then hole id components, and any column still unset gets DBNull.
        /// </summary>
        private void ProcessHoleTable(Hole hole, List<string> holeIdFields, DataTable dataTable, params AttributeValues[] attributeValuesCollections)
        {
            if (attributeValuesCollections == null)
            {
                return;
            }
            foreach (var attributeValues in attributeValuesCollections)
            {
                var row = dataTable.NewRow();
                // Starts out with every column and is rebuilt for each row. Each column that
                // receives a value is removed, so whatever is left over needs DBNull.
                var columnSet = new HashSet<DataColumn>(dataTable.Columns.Cast<DataColumn>());
                foreach (var attributeValue in attributeValues.Values)
                {
                    // An attribute id with no entry gives null here, so values for unknown
                    // attributes are dropped.
                    var columnName = dataTable.ExtendedProperties[attributeValue.AttributeId.Id] as string;
                    if (!string.IsNullOrEmpty(columnName))
                    {
                        if (attributeValue.Value != null)
                        {
                            // An empty string bound for a non-string column becomes DBNull instead
                            // of being converted. For example, "" for a double DEPTH column stores
                            // DBNull. A null result from ToValue also becomes DBNull.
                            row[columnName] = (attributeValue.Value.ValueCase == AttributeDataValue.ValueOneofCase.StringValue &&
                                dataTable.Columns[columnName].DataType != typeof(string) &&
                                string.IsNullOrEmpty(attributeValue.Value.StringValue))
                                ? DBNull.Value : attributeValue.Value.ToValue() ?? DBNull.Value;
                        }
                        else
                        {
                            row[columnName] = DBNull.Value;
                        }

                        columnSet.Remove(dataTable.Columns[columnName]);
                    }
                }
                var holeIdComponents = hole.Id.Components;
                // Components are matched to fields by position, up to the shorter of the two
                // lists. For example, components [A, 7] with fields [SITE, HOLE] give SITE=A and
                // HOLE=7; with only [SITE], just SITE=A is set. Each field must name an existing
                // column, otherwise the row indexer throws. Because this step runs after the
                // attributes, it overwrites any attribute value routed into a hole id column.
                for (var i = 0; i < holeIdComponents.Count && i < holeIdFields.Count; i++)
                {
                    row[holeIdFields[i]] = holeIdComponents[i];
                    columnSet.Remove(dataTable.Columns[holeIdFields[i]]);
                }

                // Columns with no incoming value are set to DBNull explicitly, whatever default
                // the column may have.
                foreach (var column in columnSet)
                {
                    row[column.ColumnName] = DBNull.Value;
                }
                dataTable.Rows.Add(row);
            }
        }
    }
}
