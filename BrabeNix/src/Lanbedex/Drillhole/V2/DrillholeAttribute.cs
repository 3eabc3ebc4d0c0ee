/*
 * Holds one key and value pair of a drillhole attribute and converts it to and from an XML element
 * named attribute. The element's attributeId and attributeName XML attributes carry the key and
 * the value.
 */
using System.Linq;
using System.Xml.Linq;
using Lanbedex.Drillhole.V2;
using Google.Protobuf.WellKnownTypes;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        public class DrillholeAttribute
        {
            public string Key { get; set; }
            public string Value { get; set; }

            /// <summary>
            /// DrillholeAttribute
            /// </summary>
            /// <param name="key_"></param>
            /// <param name="value_"></param>
            public DrillholeAttribute(string key_, string value_)
            {
                Key = key_;
                Value = value_;
            }

            /// <summary>
            /// create drillhole attribute from node
            /// </summary>
            /// <param name="node_"></param>
            public DrillholeAttribute(XElement node_)
            {
                // The string casts give null when the XML attribute is absent, so a partial node
                // leaves Key or Value null instead of throwing.
                Key = (string)node_.Attribute(DrillholeUtils.ATTRIBUTE_ID); 
                Value = (string)node_.Attribute(DrillholeUtils.ATTRIBUTE_NAME); 
            }

            /// <summary>
            /// write to XML node
            /// </summary>
            /// <returns></returns>
            public XNode Write_To_Node()
            {
                XElement node = new XElement(DrillholeUtils.ATTRIBUTE);

                // XAttribute rejects a null value with ArgumentNullException, so an instance read
                // from a node that lacks either attribute cannot be written back.
                node.Add(new XAttribute(DrillholeUtils.ATTRIBUTE_ID, Key));
   
                node.Add(new XAttribute(DrillholeUtils.ATTRIBUTE_NAME, Value));
   
                return node;
            }

            /// <summary>
            /// Constructor to initialize default configuration
            /// </summary>
            protected DrillholeAttribute()
            {
            }
        }
    }
}
