/*
 * Holds a key/value pair that round-trips through XML: one constructor reads Key and Value from an
 * element's id and name attributes, and Write_To_Node writes them back as those same attributes on
 * a new drillhole element.
 */
using Newtonsoft.Json;
using System.Linq;
using System.Xml.Linq;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        public class DrillholeData
        {
            public string Key { get; set; }
            public string Value { get; set; }

            /// <summary>
            /// DrillholeData
            /// </summary>
            /// <param name="key_"></param>
            /// <param name="value_"></param>
            public DrillholeData(string key_, string value_)
            {
                Key = key_;
                Value = value_;
            }

            /// <summary>
            /// create drillhole data from node
            /// </summary>
            /// <param name="node_"></param>
            public DrillholeData(XElement node_)
            {
                // The explicit string cast yields null when the attribute is absent, so a missing
                // id or name leaves the property null instead of throwing.
                Key = (string)node_.Attribute(DrillholeUtils.ATTRIBUTE_ID); 
                Value = (string)node_.Attribute(DrillholeUtils.ATTRIBUTE_NAME); 
            }

            /// <summary>
            /// write to XML node
            /// </summary>
            /// <returns></returns>
            public XNode Write_To_Node()
            {
                XElement node = new XElement(DrillholeConstants.DATA_FIELD_DRILLHOLE);

                // XAttribute rejects a null value with ArgumentNullException, so a Key or Value
                // left null makes writing fail.
                node.Add(new XAttribute(DrillholeUtils.ATTRIBUTE_ID, Key));
   
                node.Add(new XAttribute(DrillholeUtils.ATTRIBUTE_NAME, Value));
   
                return node;
            }

            /// <summary>
            /// Constructor to initialize default configuration
            /// </summary>
            protected DrillholeData()
            {
            }
        }
    }
}
