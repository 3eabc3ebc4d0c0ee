/*
 * Pairs a key and a value for a drillhole datasheet. The XML constructor copies the element's full
 * text content into both, so Key and Value start out equal.
 */
using Newtonsoft.Json;
using System.Xml.Linq;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        public class DrillholeDataSheet
        {
            public string Key { get; set; }
            public string Value { get; set; }

            public DrillholeDataSheet(string key_, string value_)
            {
                Key = key_;
                Value = value_;
            }

            public DrillholeDataSheet(XElement node_)
            {
                Key = node_.Value; 
                Value = node_.Value; 
            }
        }
    }
}
