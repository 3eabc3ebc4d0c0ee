/*
 * Pairs a key and a value for a drillhole data root, built directly or from an XML element whose
 * text fills both.
 */
using Lanbedex.Drillhole.V2;
using Newtonsoft.Json;
using Google.Protobuf.WellKnownTypes;
using System.Xml.Linq;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        public class DrillholeDataRoot
        {
            public string Key { get; set; }
            public string Value { get; set; }

            public DrillholeDataRoot(string key_, string value_)
            {
                Key = key_;
                Value = value_;
            }

            /// <summary>
            /// create json instance from node value
            /// </summary>
            /// <param name="node_"></param>
            public DrillholeDataRoot(XElement node_)
            {
                // XElement.Value joins all descendant text, so <r>ab<c>cd</c></r> gives abcd for
                // both Key and Value.
                Key = node_.Value; 
                Value = node_.Value; 
            }
        }

    }
}
