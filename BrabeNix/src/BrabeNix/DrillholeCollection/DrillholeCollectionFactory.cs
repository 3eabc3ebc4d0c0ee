/*
 * Builds the drillhole schema (a Structure) from a collar table, an optional survey table and
 * lists of interval and event tables. The collar table supplies the hole id entries and the collar
 * attributes. Each other table becomes one datasheet definition, and each datasheet gets a depth
 * classification that points at its own attribute ids. Every column that is not a hole id column
 * becomes an attribute with a fresh GUID and a type taken from the column's CLR type. A datasheet
 * id is reused when existingStructure holds a datasheet with the same table name, so rebuilding
 * keeps datasheet ids stable while attribute ids change. Configured column names must match
 * attribute names exactly, or the First lookups throw.
 */
using Lanbedex.Drillhole.V2;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BrabeNix.DrillholeCollection
{
	internal static class DrillholeCollectionFactory
	{
		/// <summary>
		/// The collar is defined first, then datasheets are appended in survey, interval, event
		/// order, which sets their order in DataSheetDefinitions. surveyTable and existingStructure
		/// may be null, but both table lists must be non-null because they are iterated directly.
		/// </summary>
		public static Structure CreateStructure(DataTable collarTable, DataTable surveyTable, List<DataTable> eventTableList, List<DataTable> intervalTableList, IDrillholeCollectionConfig collectionConfig, Structure existingStructure)
		{
			// The skeleton fills every id slot with an empty AttributeId, so
			// CreateCollarDefinition only assigns Id strings. Azimuth and inclination stay empty
			// when the collar has no such columns. The collar attribute list gets a new GUID on
			// every call.
			var structure = new Structure
			{
				Definition = new HoleDefinition
				{
					Collar = new HoleDefinition.Types.Collar
					{
						AzimuthCorrection = new HoleDefinition.Types.Collar.Types.AzimuthCorrection
						{
							ApplyFirstAzimuth = false,
							Correction = 0.0
						},
						Attributes = new AttributeList
						{
							AttributeListId = new AttributeListId
							{
								Id = System.Guid.NewGuid().ToString()
							}
						},
						CoordinateSettings = new HoleDefinition.Types.CoordinateSettings
						{
							Crs = "",
							XAttribute = new AttributeId
							{
								Id = ""
							},
							YAttribute = new AttributeId
							{
								Id = ""
							},
							ZAttribute = new AttributeId
							{
								Id = ""
							}
						},
						CollarProperties = new HoleDefinition.Types.Collar.Types.Properties
						{
							Azimuth = new AttributeId
							{
								Id = ""
							},
							Inclination = new AttributeId
							{
								Id = ""
							},
							TotalDepth = new AttributeId
							{
								Id = ""
							}
						}
					},
					HoleIdDefinition = new HoleDefinition.Types.HoleIdDefinition()
					{
					},
					Name = collarTable.TableName
				}
			};
			CreateCollarDefinition(structure, collarTable, collectionConfig);
			CreateSurveyDatasheetDefinition(structure, surveyTable, collectionConfig, existingStructure);
			CreateIntervalDatasheetDefinition(structure, intervalTableList, collectionConfig, existingStructure);
			CreateEventDatasheetDefinition(structure, eventTableList, collectionConfig, existingStructure);
			return structure;
		}

		/// <summary>
		/// Each call makes a new GUID, so the same column gets a different attribute id every time
		/// a structure is built.
		/// </summary>
		private static Attribute CreateAttribute(DataColumn column)
		{
			var attribute = new Attribute
			{
				AttributeId = new AttributeId
				{
					Id = System.Guid.NewGuid().ToString()
				},
				Name = column.ColumnName,
				ClassId = "",
				Type = GetAttributeDataType(column.DataType),
				Unit = "",
				Description = ""
			};
			// This runs after Type is set because the format depends on it. Only Double attributes
			// get options; all others get null.
			attribute.FormatOptions = GetAttributeFormatOptions(attribute.Type);
			return attribute;
		}

		/// <summary>
		/// In ExtendedProperties mode, any column carrying at least one extended property counts as
		/// a hole id column, whatever the property holds. Each table is checked on its own marks.
		/// For example, a table with columns HoleId (marked) and X (unmarked) yields ["HoleId"]. In
		/// Manual mode, the same configured list applies to every table.
		/// </summary>
		private static List<string> GetHoleIdFieldNames(DataTable dataTable, IDrillholeCollectionConfig collectionConfig)
		{
			List<string> list;
			switch (collectionConfig.HoleColumnsSource)
			{
				case HoleColumnsSource.Manual:
					list = collectionConfig.HoleColumns.ToList();
					break;
				case HoleColumnsSource.ExtendedProperties:
					list = (from x in dataTable.Columns.Cast<DataColumn>()
							where x.ExtendedProperties.Count > 0
							select x.ColumnName).ToList();
					break;
				default:
					throw new System.ArgumentOutOfRangeException("HoleColumnsSource", "Unknown HoleColumnsSource");
			}
			return list;
		}

		/// <summary>
		/// Hole id columns are left out, so they never become attributes. The rest are added in the
		/// table's column order, and name matching is case-sensitive.
		/// </summary>
		private static void CreateAttributesFromDataColumns(DataTable dataTable, AttributeList attributeList, IDrillholeCollectionConfig collectionConfig)
		{
			var holeColumns = GetHoleIdFieldNames(dataTable, collectionConfig);
			foreach (DataColumn dataColumn in dataTable.Columns)
			{
				if (!holeColumns.Contains(dataColumn.ColumnName))
				{
					attributeList.Attributes.Add(CreateAttribute(dataColumn));
				}
			}
		}

		/// <summary>
		/// The result follows the table's column order, not the configured order. Config [B, A] on
		/// a table with columns A, B gives A then B, and that sets the order of hole id components.
		/// </summary>
		private static IEnumerable<DataColumn> GetHoleIdColumns(DataTable dataTable, IDrillholeCollectionConfig collectionConfig)
		{
			var holdIdFieldNames = GetHoleIdFieldNames(dataTable, collectionConfig);
			var list = new List<DataColumn>();
			foreach (DataColumn dataColumn in dataTable.Columns)
			{
				if (holdIdFieldNames.Contains(dataColumn.ColumnName))
				{
					list.Add(dataColumn);
				}
			}
			return list;
		}

		/// <summary>
		/// Easting, northing, elevation and end depth are required, and First throws if any is
		/// missing or is also a hole id column, since those are excluded from attributes. Azimuth
		/// and inclination are optional and keep an empty id when absent.
		/// </summary>
		private static void CreateCollarDefinition(Structure structure, DataTable collarTable, IDrillholeCollectionConfig collectionConfig)
		{
			foreach (DataColumn dataColumn in GetHoleIdColumns(collarTable, collectionConfig))
			{
				var newEntry = new HoleDefinition.Types.HoleIdDefinition.Types.Entry
				{
					IdComponentName = dataColumn.ColumnName
				};
				structure.Definition.HoleIdDefinition.Entries.Add(newEntry);
			}
			CreateAttributesFromDataColumns(collarTable, structure.Definition.Collar.Attributes, collectionConfig);
			structure.Definition.Collar.CoordinateSettings.XAttribute.Id = structure.Definition.Collar.Attributes.Attributes.First((Attribute x) => x.Name == collectionConfig.EastingColumn).AttributeId.Id;
			structure.Definition.Collar.CoordinateSettings.YAttribute.Id = structure.Definition.Collar.Attributes.Attributes.First((Attribute x) => x.Name == collectionConfig.NorthingColumn).AttributeId.Id;
			structure.Definition.Collar.CoordinateSettings.ZAttribute.Id = structure.Definition.Collar.Attributes.Attributes.First((Attribute x) => x.Name == collectionConfig.ElevationColumn).AttributeId.Id;
			structure.Definition.Collar.CollarProperties.TotalDepth.Id = structure.Definition.Collar.Attributes.Attributes.First((Attribute x) => x.Name == collectionConfig.EndDepthColumn).AttributeId.Id;
			// The collar azimuth is optional here, unlike in the survey datasheet, where it is
			// required.
			var azimuthAttribute = structure.Definition.Collar.Attributes.Attributes.FirstOrDefault((Attribute x) => x.Name == collectionConfig.AzimuthColumn);
			if (azimuthAttribute != null)
			{
				structure.Definition.Collar.CollarProperties.Azimuth.Id = azimuthAttribute.AttributeId.Id;
			}
			var inclinationAttribute = structure.Definition.Collar.Attributes.Attributes.FirstOrDefault((Attribute x) => x.Name == collectionConfig.InclinationColumn);
			if (inclinationAttribute != null)
			{
				structure.Definition.Collar.CollarProperties.Inclination.Id = inclinationAttribute.AttributeId.Id;
			}
		}

		/// <summary>
		/// When an existing id is given, its string is copied into a new DatasheetId; otherwise a
		/// new GUID is generated. The attribute list always starts empty.
		/// </summary>
		private static DatasheetDefinition CreateDatasheetDefinition(string name, DatasheetId existingDatasheetId = null)
		{
			var datasheetId = existingDatasheetId != null ? existingDatasheetId.Id : System.Guid.NewGuid().ToString();
			return new DatasheetDefinition
			{
				DatasheetId = new DatasheetId
				{
					Id = datasheetId
				},
				Name = name,
				Attributes = new AttributeList()
			};
		}

		/// <summary>
		/// Requires an attribute named by DepthColumn in this datasheet. Both event tables and the
		/// survey table use this classification.
		/// </summary>
		private static DatasheetDefinition.Types.Classification CreateDepthEventClassification(DatasheetDefinition datasheetDefinition, IDrillholeCollectionConfig collectionConfig)
		{
			return new DatasheetDefinition.Types.Classification
			{
				Depth = new DatasheetDefinition.Types.Classification.Types.DepthEvent
				{
					Depth = new AttributeId
					{
						Id = datasheetDefinition.Attributes.Attributes.First((Attribute x) => x.Name == collectionConfig.DepthColumn).AttributeId.Id
					}
				}
			};
		}

		/// <summary>
		/// Both DepthFromColumn and DepthToColumn must exist in the interval table, or First
		/// throws.
		/// </summary>
		private static DatasheetDefinition.Types.Classification CreateDepthIntervalClassification(DatasheetDefinition datasheetDefinition, IDrillholeCollectionConfig collectionConfig)
		{
			return new DatasheetDefinition.Types.Classification
			{
				DepthInterval = new DatasheetDefinition.Types.Classification.Types.DepthInterval
				{
					DepthFrom = new AttributeId
					{
						Id = datasheetDefinition.Attributes.Attributes.First((Attribute x) => x.Name == collectionConfig.DepthFromColumn).AttributeId.Id
					},
					DepthTo = new AttributeId
					{
						Id = datasheetDefinition.Attributes.Attributes.First((Attribute x) => x.Name == collectionConfig.DepthToColumn).AttributeId.Id
					}
				}
			};
		}

		/// <summary>
		/// Each event table yields its own datasheet. An existing datasheet is matched by exact,
		/// case-sensitive name, and the first match wins.
		/// </summary>
		private static void CreateEventDatasheetDefinition(Structure structure, List<DataTable> eventTableList, IDrillholeCollectionConfig collectionConfig, Structure existingStructure)
		{
			foreach (DataTable eventTable in eventTableList)
			{
				// If existingStructure is null or has no datasheet by this name, the chain yields
				// null and a fresh GUID is used.
				var eventDatasheetDefinition = CreateDatasheetDefinition(eventTable.TableName, existingStructure?.DataSheetDefinitions.FirstOrDefault((DatasheetDefinition x) => string.Equals(x.Name, eventTable.TableName))?.DatasheetId);
				CreateAttributesFromDataColumns(eventTable, eventDatasheetDefinition.Attributes, collectionConfig);
				eventDatasheetDefinition.Classification = CreateDepthEventClassification(eventDatasheetDefinition, collectionConfig);
				structure.DataSheetDefinitions.Add(eventDatasheetDefinition);
			}
		}

		private static void CreateIntervalDatasheetDefinition(Structure structure, List<DataTable> intervalTableList, IDrillholeCollectionConfig collectionConfig, Structure existingStructure)
		{
			foreach (DataTable intervalTable in intervalTableList)
			{
				// Same name-matching rule as for events: exact table name, first match.
				var existingDatasheetDefinition = existingStructure?.DataSheetDefinitions.FirstOrDefault((DatasheetDefinition x) => string.Equals(x.Name, intervalTable.TableName));
				var intervalDatasheetDefinition = CreateDatasheetDefinition(intervalTable.TableName, existingDatasheetDefinition?.DatasheetId);
				CreateAttributesFromDataColumns(intervalTable, intervalDatasheetDefinition.Attributes, collectionConfig);
				intervalDatasheetDefinition.Classification = CreateDepthIntervalClassification(intervalDatasheetDefinition, collectionConfig);
				structure.DataSheetDefinitions.Add(intervalDatasheetDefinition);
			}
		}

		/// <summary>
		/// A null survey table simply produces no survey datasheet. Otherwise the table needs
		/// azimuth, inclination and depth columns, because the feature and classification lookups
		/// all use First.
		/// </summary>
		private static void CreateSurveyDatasheetDefinition(Structure structure, DataTable surveyTable, IDrillholeCollectionConfig collectionConfig, Structure existingStructure)
		{
			if (surveyTable == null)
			{
				return;
			}
			var existingDatasheetDefinition = existingStructure?.DataSheetDefinitions.FirstOrDefault((DatasheetDefinition x) => string.Equals(x.Name, surveyTable.TableName));
			var datasheetDefinition = CreateDatasheetDefinition(surveyTable.TableName, existingDatasheetDefinition?.DatasheetId);
			CreateAttributesFromDataColumns(surveyTable, datasheetDefinition.Attributes, collectionConfig);
			// The survey feature takes the table's name and points at the azimuth and inclination
			// attribute ids just created for this datasheet.
			var feature = new DatasheetDefinition.Types.Feature
			{
				Name = surveyTable.TableName,
				Survey = new DatasheetDefinition.Types.Feature.Types.Survey
				{
					AzimuthAttribute = new AttributeId
					{
						Id = datasheetDefinition.Attributes.Attributes.First((Attribute x) => x.Name == collectionConfig.AzimuthColumn).AttributeId.Id
					},
					InclinationAttribute = new AttributeId
					{
						Id = datasheetDefinition.Attributes.Attributes.First((Attribute x) => x.Name == collectionConfig.InclinationColumn).AttributeId.Id
					}
				}
			};
			datasheetDefinition.Features.Add(feature);
			datasheetDefinition.Classification = CreateDepthEventClassification(datasheetDefinition, collectionConfig);
			structure.DataSheetDefinitions.Add(datasheetDefinition);
		}

		/// <summary>
		/// Any type not listed, such as byte or Guid, falls back to String. Reference is never
		/// returned from here.
		/// </summary>
		private static AttributeDataType GetAttributeDataType(System.Type dataType)
		{
			if (dataType == typeof(string))
			{
				return AttributeDataType.String;
			}
			if (dataType == typeof(bool))
			{
				return AttributeDataType.Boolean;
			}
			if (dataType == typeof(int) || dataType == typeof(short) || dataType == typeof(long))
			{
				return AttributeDataType.Integer;
			}
			if (dataType == typeof(float) || dataType == typeof(double) || dataType == typeof(decimal))
			{
				return AttributeDataType.Double;
			}
			if (dataType == typeof(System.DateTime))
			{
				return AttributeDataType.Timestamp;
			}
			return AttributeDataType.String;
		}

		/// <summary>
		/// Double attributes are shown with 3 decimal places; every other type gets no format
		/// options.
		/// </summary>
		private static global::Lanbedex.Format.FormatOptions GetAttributeFormatOptions(AttributeDataType dataType)
		{
			if (dataType == AttributeDataType.Double)
			{
				return new global::Lanbedex.Format.FormatOptions
				{
					Classic = new global::Lanbedex.Format.FormatOptionClassic()
					{
						Precision = 3
					}
				};
			}
			return null;
		}
	}
}
