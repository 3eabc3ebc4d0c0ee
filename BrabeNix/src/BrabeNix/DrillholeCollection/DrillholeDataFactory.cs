/*
 * Turns the same tables used to build the Structure into publish messages, one HoleData per collar
 * row. Each row's hole id values are read through the Structure's hole id entries, then reused to
 * filter survey, interval and event rows into per-hole datasheets. Tables are matched to datasheet
 * definitions by table name, and cells are read by attribute name, so the Structure must come from
 * tables with the same names and columns. Cell text is parsed according to each attribute's type.
 */
using Google.Protobuf.WellKnownTypes;
using Lanbedex.Drillhole.V2;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Attribute = Lanbedex.Drillhole.V2.Attribute;

namespace BrabeNix.DrillholeCollection
{
	internal class DrillholeDataFactory
	{
		/// <summary>
		/// Collar rows are converted in parallel. Each iteration writes only its own array slot, so
		/// the output order matches the collar row order. An exception in any row surfaces from
		/// Parallel.ForEach as an AggregateException.
		/// </summary>
		public static List<PublishHolesStreamRequest.Types.HoleData> CreateHoleDataList(DataTable collarTable, DataTable surveyTable, List<DataTable> eventTableList, List<DataTable> intervalTableList, Structure structure)
		{
			// The array is sized to the collar row count so every index from the loop has a slot.
			var holeDataList = new PublishHolesStreamRequest.Types.HoleData[collarTable.Rows.Count];
			var list = new List<PublishHolesStreamRequest.Types.HoleData>();

			Parallel.ForEach(collarTable.Rows.OfType<DataRow>(), (dataRow, loopState, index) =>
			{
				holeDataList[index] = CreateHoleData(dataRow, surveyTable, eventTableList, intervalTableList, structure);
			});

			list.AddRange(holeDataList);
			return list;
		}

		/// <summary>
		/// The cell is looked up by attribute name, so the row's table must contain that column.
		/// For the numeric and boolean cases, an empty or DBNull cell leaves Value with no field
		/// set.
		/// </summary>
		private static AttributeValue CreateAttributeValue(DataRow dataRow, Attribute attribute)
		{
			var attributeValue = new AttributeValue
			{
				AttributeId = new AttributeId
				{
					Id = attribute.AttributeId.Id
				},
				Value = new AttributeDataValue()
			};
			switch (attribute.Type)
			{
				case AttributeDataType.Boolean:
					// An empty or DBNull cell is skipped, like the numeric cases; other text
					// must parse as a boolean.
					if (!string.IsNullOrEmpty(dataRow[attribute.Name].ToString()))
					{
						attributeValue.Value.BooleanValue = bool.Parse(dataRow[attribute.Name].ToString());
					}
					break;
				case AttributeDataType.Double:
					if (!string.IsNullOrEmpty(dataRow[attribute.Name].ToString()))
					{
						// An unparsable value is skipped and no number is sent; parsing uses the
						// current culture.
						if (double.TryParse(dataRow[attribute.Name].ToString(), out var doubleValue))
						{
							attributeValue.Value.DoubleValue = doubleValue;
						}
					}

					break;
				case AttributeDataType.Integer: 
					if (!string.IsNullOrEmpty(dataRow[attribute.Name].ToString()))
					{
						// Long values over int range fail to parse and are not sent.
						if (int.TryParse(dataRow[attribute.Name].ToString(), out var intValue))
						{
							attributeValue.Value.Int32Value = intValue;
						}
					}

					break;
				case AttributeDataType.String:
					// A null string cell sends no value object at all, while an empty string is
					// sent as an empty StringValue.
					if (dataRow.IsNull(attribute.Name))
					{
						attributeValue.Value = null;
					}
					else
					{
						attributeValue.Value.StringValue = dataRow[attribute.Name].ToString();
					}
					break;
				case AttributeDataType.Timestamp:
					// The text is parsed with the current culture, and DateTime.Parse throws on
					// bad text. The value is converted to UTC because protobuf Timestamp
					// conversion requires a UTC DateTime. An empty cell gives null.
					attributeValue.Value.TimestampValue = !string.IsNullOrEmpty(dataRow[attribute.Name].ToString()) ? System.DateTime.Parse(dataRow[attribute.Name].ToString()).ToUniversalTime().ToTimestamp() : null;
					break;
				case AttributeDataType.Reference:
					// The cell text is stored as the TypeUrl of an Any with no payload.
					attributeValue.Value.ReferenceValue = new AttributeDataValue.Types.Reference
					{
						Reference_ = new Any()
						{
							TypeUrl = dataRow[attribute.Name].ToString()
						}
					};
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
			return attributeValue;
		}

		/// <summary>
		/// Values are added in the definition's attribute order, one per attribute, so positions
		/// line up with the definition.
		/// </summary>
		private static void CreateAttributeValues(DatasheetDefinition datasheetDefinition, AttributeValues attributeValues, DataRow dataRow)
		{
			foreach (var attribute in datasheetDefinition.Attributes.Attributes)
			{
				var attributeValue = CreateAttributeValue(dataRow, attribute);
				attributeValues.Values.Add(attributeValue);
			}
		}

		/// <summary>
		/// Adds exactly one datasheet per call, even when no rows match the hole. Each child row is
		/// kept only if, for every hole id column, the cell's string form equals the collar's
		/// value. Components {HoleId: "DH1", Project: "A"} keep rows with HoleId "DH1" and Project
		/// "A". The whole table is scanned for each hole.
		/// </summary>
		private static void CreateDatasheets(Hole hole, DatasheetDefinition datasheetDefinition, DataTable dataTable, Dictionary<string, string> componentInfoList)
		{
			var datasheet = new DataSheet
			{
				DatasheetId = new DatasheetId
				{
					Id = datasheetDefinition.DatasheetId.Id
				}
			};
			IEnumerable<DataRow> rows = dataTable.Rows.OfType<DataRow>();
			foreach (var componentInfo in componentInfoList)
			{
				// Filters stack lazily and run when the rows are enumerated below. A child table
				// lacking a hole id column makes the lookup throw.
				rows = (from dr in rows.Cast<DataRow>()
					where dr[dataTable.Columns[componentInfo.Key]].ToString() == componentInfo.Value
					select dr);
			}
			foreach (var row in rows)
			{
				var attributeValues = new AttributeValues();
				datasheet.AttributeValues.Add(attributeValues);
				CreateAttributeValues(datasheetDefinition, attributeValues, row);
			}
			hole.DataSheets.Add(datasheet);
		}

		/// <summary>
		/// Hole id components follow the HoleIdDefinition entry order and are stored as strings. A
		/// duplicate entry name makes the dictionary Add throw, and a table with no matching
		/// datasheet definition makes First throw.
		/// </summary>
		private static PublishHolesStreamRequest.Types.HoleData CreateHoleData(DataRow collarTableDataRow, DataTable surveyTable, List<DataTable> eventTableList, List<DataTable> intervalTableList, Structure structure)
		{
			var hole = new Hole
			{
				Id = new DrillholeId(),
				Collar = new Hole.Types.Collar
				{
					AttributeValues = new AttributeValues()
				}
			};
			var componentInfoList = new Dictionary<string, string>();
			foreach (var entry in structure.Definition.HoleIdDefinition.Entries)
			{
				var value = collarTableDataRow[entry.IdComponentName].ToString();
				hole.Id.Components.Add(value);
				componentInfoList.Add(entry.IdComponentName, value);
			}
			foreach (var attribute in structure.Definition.Collar.Attributes.Attributes)
			{
				var collarAttributeValue = CreateAttributeValue(collarTableDataRow, attribute);
				hole.Collar.AttributeValues.Values.Add(collarAttributeValue);
			}
			if (surveyTable != null)
			{
				CreateDatasheets(hole, structure.DataSheetDefinitions.First((DatasheetDefinition x) => x.Name == surveyTable.TableName), surveyTable, componentInfoList);
			}
			foreach (var intervalTable in intervalTableList)
			{
				CreateDatasheets(hole, structure.DataSheetDefinitions.First((DatasheetDefinition x) => x.Name == intervalTable.TableName), intervalTable, componentInfoList);
			}
			foreach (var eventTable in eventTableList)
			{
				CreateDatasheets(hole, structure.DataSheetDefinitions.First((DatasheetDefinition x) => x.Name == eventTable.TableName), eventTable, componentInfoList);
			}
			// Each HoleData wraps exactly one hole.
			return new PublishHolesStreamRequest.Types.HoleData
			{
				Holes = { hole }
			};
		}
	}
}
