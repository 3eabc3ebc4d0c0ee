using Lanbedex.Drillhole.V2;
using Google.Protobuf.WellKnownTypes;
using System.Xml.Linq;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        public class DrillholeCollection
        {
            public string Key { get; set; }
            public string Value { get; set; }

            /// <summary>
            /// Create an instance of DrillholeCollection
            /// </summary>
            /// <param name="key_"></param>
            /// <param name="value_"></param>
            public DrillholeCollection(string key_, string value_)
            {
                Key = key_;
                Value = value_;
            }

            /// <summary>
            /// create collection instance from node value
            /// </summary>
            /// <param name="node_"></param>
            public DrillholeCollection(XElement node_)
            {
                // XElement.Value joins all descendant text, so Key and Value are the same string.
                // An element with no text gives two empty strings.
                Key = node_.Value; 
                Value = node_.Value; 
            }
        }
    }
}
