/*
 * Declares the steps that turn a drillhole Structure into System.Data tables. Hole-id field names
 * are read from the structure and turned into column definitions, and those definitions seed the
 * collar, survey, event and interval tables. ProcessHole then takes one Hole with the field names
 * and the tables already built, so the tables are created first and handed in.
 */
using System.Collections.Generic;
using System.Data;
using Lanbedex.Drillhole.V1;
using Lanbedex.Drillhole.V2;
using BrabeNix.Common.Extensions;
using BrabeNix.Common.Helpers;

namespace BrabeNix.DrillholeCollection
{
    public interface IDrillholeCollectionDataProcessor
    {
        List<string> GetHoleIdFieldNames(Structure structure);
        List<ColumnDefinition> GetHoleIdColumnDefinitions(List<string> holeIdFieldNames);

        DataTable GetCollarTable(IEnumerable<ColumnDefinition> holeIdColumnDefinitions, Structure structure);
        DataTable GetSurveyTable(
            IEnumerable<ColumnDefinition> holeIdColumnDefinitions, 
            Structure structure, 
            string azimuthColumnName, 
            string inclinationColumnName, 
            string depthColumnName);
        /// <summary>
        /// Event tables get one depth column name and interval tables get a from and a to column
        /// name; both return a list of tables rather than one.
        /// </summary>
        List<DataTable> GetEventTables(
            IEnumerable<ColumnDefinition> holeIdColumnDefinitions, 
            Structure structure,
            string depthColumnName);
        List<DataTable> GetIntervalTables(
            IEnumerable<ColumnDefinition> holeIdColumnDefinitions,
            Structure structure,
            string depthFromColumnName,
            string depthToColumnName);

        void ProcessHole(
            Hole hole, 
            List<string> holeIdFields, 
            DataTable collarTable, 
            DataTable surveyTable, 
            List<DataTable> eventTableList, 
            List<DataTable> intervalTableList);
    }

}
