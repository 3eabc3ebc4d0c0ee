/*
 * Holds one drillhole collection as a name, a description, a config, and the collar, survey, event
 * and interval tables built for it. The constructor sets every member except Structure and
 * CollectionId. Those two stay null until a caller assigns them.
 */
using Lanbedex.Drillhole.V2;
using System.Collections.Generic;
using System.Data;

namespace BrabeNix.DrillholeCollection
{
    public class DrillholeCollectionData
    {
        public DrillholeCollectionData(string name, string description, IDrillholeCollectionConfig config, DataTable collarTable, DataTable surveyTable, List<DataTable> eventTableList, List<DataTable> intervalTableList)
        {
            Name = name;
            Description = description;
            Config = config;
            CollarTable = collarTable;
            SurveyTable = surveyTable;
            EventTableList = eventTableList;
            IntervalTableList = intervalTableList;
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public DataTable CollarTable { get; set; }
        public DataTable SurveyTable { get; set; }
        public List<DataTable> EventTableList { get; set; }
        public List<DataTable> IntervalTableList { get; set; }
        public IDrillholeCollectionConfig Config { get; set; }
        public Structure Structure { get; set; }
        public CollectionId CollectionId { get; set; }
    }
}
