/*
 * Builds the shared header of one drillhole (its id, location, update time and description),
 * either from values or by parsing an XML element. The XML path reads the id, easting, northing,
 * elevation, lastupdated and description attributes, so each of them must be present and
 * parseable.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Xml.Linq;
using Google.Protobuf.WellKnownTypes;
using Lanbedex.Drillhole.V2;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        public class DrillholeCommon
        {
            public DrillholeId Id;
            public Location Point;
            public DateTime DateTime;
            public string Desc;

            /// <summary>
            /// Create an instance from its values
            /// </summary>
            /// <param name="id_"></param>
            /// <param name="location_"></param>
            /// <param name="time_"></param>
            /// <param name="desc_"></param>
            public DrillholeCommon(DrillholeId id_, Location location_, DateTime time_, string desc_)
            {
                Id = id_;
                Point = location_;
                DateTime = time_;
                Desc = desc_;
            }

            /// <summary>
            /// create json instance from node value
            /// </summary>
            /// <param name="node_"></param>
            public DrillholeCommon(XElement node_)
            {
                // Id and Point are created first so the parsed fields can be set on them one at a
                // time.
                Id = new DrillholeId();
                Point = new Location();

                XAttribute id = node_.Attribute(DrillholeUtils.ATTRIBUTE_ID);
                // A missing attribute makes id null, and .Value then throws
                // NullReferenceException. A value such as "42" becomes 42, while a non-numeric one
                // throws FormatException.
                Id.Drillholeid = Convert.ToUInt64(id.Value);
                // The id's description comes from the element's text content, not from an XML
                // attribute.
                Id.Description = node_.Value;

                XAttribute locationx = node_.Attribute(DrillholeConstants.LOCATION_X);
                Point.Easting = Convert.ToDouble(locationx.Value);

                XAttribute locationy = node_.Attribute(DrillholeConstants.LOCATION_Y);
                Point.Northing = Convert.ToDouble(locationy.Value);

                XAttribute elevation = node_.Attribute(DrillholeConstants.LOCATION_ELEVATION);
                Point.Elevation = Convert.ToDouble(elevation.Value);

                XAttribute dateTime = node_.Attribute(DrillholeConstants.DATASHEET_LAST_UPDATED);
                DateTime = Convert.ToDateTime(dateTime.Value);

                XAttribute desc = node_.Attribute(DrillholeUtils.ATTRIBUTE_DESCRIPTION);
                Desc = desc.Value;
            }
        }
    }
}
