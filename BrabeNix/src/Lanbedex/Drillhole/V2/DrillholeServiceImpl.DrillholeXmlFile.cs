/*
 * Reads and writes the XML and JSON files of a collection. Load parses an XML document and keeps
 * it with its path so that the guest getters, setHostProjectFolder and saveXmlFile can read, edit
 * and write it back; those four need Load first, because document_ is null until then. AddToJson
 * streams locations into one JSON array and opens its writer on the first call. Close finishes
 * that array and writes a summary XML of a DrillholeMappedInfo.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using System.Xml;
using System.Xml.Linq;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        /// <summary>
        /// XML reading function
        /// </summary>
        public partial class DrillholeFile
        {
            /// <summary>
            /// Stream writer implementation
            /// </summary>
            public class DrillholeXmlFile
            {
                /// <summary>
                /// Streamwriter instance
                /// </summary>
                protected StreamWriter writer_ = default;

                /// <summary>
                /// true when the writer was created by this instance
                /// </summary>
                protected bool create_= false;

                /// <summary>
                /// Document read by Load
                /// </summary>
                protected XDocument document_ = default;

                /// <summary>
                /// Path the document was read from
                /// </summary>
                protected string document_path_ = default;

                /// <summary>
                /// Ensures the folder exists, creating it only when
                /// create_directory_if_doesnt_exist_ is true, and then assigns writer_. create_ is
                /// not set here (only AddToJson sets it), so Close does not close this writer.
                /// </summary>
                public bool Open(string path_, bool create_directory_if_doesnt_exist_)
                {
                    //if we cannot create the directory path, the failure is fatal
                    if (!Directory.Exists(path_))
                    {
                        if (create_directory_if_doesnt_exist_ == true)
                        {
                            //we need to create the correct path in the collection folder - and for the correct project
                            Directory.CreateDirectory(path_);
                        }
                        else
                        {
                            // Without the create flag, a missing folder fails here with no writer
                            // opened.
                            return false;
                        }
                    }

                    writer_ = new StreamWriter(Path.Combine(path_));

                    return true;
                }

                public bool Close(DrillholeMappedInfo drillhole_info_, string path_)
                {
                    // Only a writer opened by AddToJson gets the closing ]} that completes its
                    // JSON object.
                    if (create_ == true)
                    {
                        writer_.WriteLine("]}");
                        writer_.Close();
                        writer_.Dispose();
                    }

                    XmlDocument doc = new XmlDocument();
                    XmlElement root = doc.CreateElement("DrillholeInfo");
                    doc.AppendChild(root);

                    // drillholes and attribute_list must be non-null; each drillhole adds a
                    // Drillholes element holding only its id.
                    foreach (var dh in drillhole_info_.drillholes)
                    {
                        XmlElement info = doc.CreateElement("Drillholes");
                        XmlAttribute attribute = doc.CreateAttribute("drillholeid");
                        attribute.Value = dh.Common_.Id.Drillholeid.ToString();
                        info.SetAttributeNode(attribute);
                        root.AppendChild(info);
                    }

                    foreach (var att in drillhole_info_.attribute_list)
                    {
                        XmlElement info = doc.CreateElement("Attribute");
                        XmlAttribute listid = doc.CreateAttribute("attribute_list_id");
                        // The map key becomes attribute_list_id, so an entry under key 3 gives
                        // attribute_list_id="3".
                        listid.Value = att.Key.ToString();
                        info.SetAttributeNode(listid);

                        //value is the attribute
                        info.SetAttribute("name", att.Value.Name);

                        //grab the data in properties - manually create the attribute
                        foreach( var value in att.Value.Properties)
                        {
                            info.SetAttribute(value.Key, value.Value);
                        }
                        root.AppendChild(info);

                    }

                    if (File.Exists(path_))
                    {
                        // The old file is deleted before saving, so the result holds only this
                        // summary.
                        File.Delete(path_);
                    }
                    doc.Save(path_);
                    return true;
                }

                public bool Exists(string project_name_)
                {
                    //open the data file if it exists for this path
                    return File.Exists(project_name_);
                }

                public bool Load(string path_)
                {
                    // XDocument.Load throws on a missing file or malformed XML;
                    // Persistance.Get_Attribute_Collection catches that and returns DATA_ERROR.
                    XDocument doc = XDocument.Load(path_);
                    document_ = doc;
                    document_path_ = path_;

                    //this is the id change - the dynamicall load of drillholes
                    foreach (XElement xelem in doc.Root.Elements("Drillholes"))
                    {
                        // Each Drillholes element is parsed through DrillholeCommon, so an element
                        // that lacks any attribute that constructor reads makes Load throw.
                        DrillholeDrillhole drillhole = new DrillholeDrillhole(xelem);
                    }
                    return true;
                }

                public bool AddToJson(Location location_, string path_)
                {
                    bool created = false;

                    //do we have a stream writer already open?
                    if (null == writer_)
                    {
                        string file = path_;
                        file = file + DrillholeUtils.JSON_PATH;
                        writer_ = new StreamWriter(file);
                        create_ = true;
                        created = true;
                    }

                    // JsonFormatter.Default renders the location in protobuf's JSON mapping.
                    string locationString = JsonFormatter.Default.Format(location_);

                    if (String.IsNullOrEmpty(locationString) == false)
                    {
                        if (created == true)
                        {
                            // The first location opens the object and array with {"drillholes": [,
                            // and every later one is preceded by a comma line. Three calls
                            // therefore give the opening, loc1, a comma, loc2, a comma and loc3.
                            writer_.WriteLine("{" + "\"drillholes\"" + ": [");
                        }
                        else
                        {
                            writer_.WriteLine(",");
                        }
                        writer_.WriteLine(locationString);

                    }
                    return true;
                }

                public string getGuestProjectFolder()
                {
                    // Reads the root's projectfolder attribute, or an empty string when it is
                    // absent.
                    return (string)document_.Root.Attribute("projectfolder") ?? "";
                }

                public string getGuestFileName()
                {
                    return (string)document_.Root.Attribute("filename") ?? "";
                }

                public bool setHostProjectFolder(string path_)
                {
                    // SetAttributeValue adds the attribute if it is missing; the change stays in
                    // memory until saveXmlFile.
                    document_.Root.SetAttributeValue("projectfolder", path_);
                    return true;
                }

                public void saveXmlFile()
                {
                    // Writes back to the path given to Load.
                    document_.Save(document_path_);
                }
            }
        }
    }
}
