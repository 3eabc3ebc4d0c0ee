/*
 * Protobuf-generated choices for formatting dates and date-times, with ISO as the zero default in
 * both. The two enums share numbers 0 to 4 for ISO through full, and only the date-time enum adds
 * a time-only style.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
namespace Lanbedex.Format {

  public enum DateFormattingType {
    [pbr::OriginalName("DATE_ISO")] DateIso = 0,
    [pbr::OriginalName("DATE_SHORT")] DateShort = 1,
    [pbr::OriginalName("DATE_MEDIUM")] DateMedium = 2,
    [pbr::OriginalName("DATE_LONG")] DateLong = 3,
    [pbr::OriginalName("DATE_FULL")] DateFull = 4,
  }

  public enum DateTimeFormattingType {
    [pbr::OriginalName("DATETIME_ISO")] DatetimeIso = 0,
    [pbr::OriginalName("DATETIME_SHORT")] DatetimeShort = 1,
    [pbr::OriginalName("DATETIME_MEDIUM")] DatetimeMedium = 2,
    [pbr::OriginalName("DATETIME_LONG")] DatetimeLong = 3,
    [pbr::OriginalName("DATETIME_FULL")] DatetimeFull = 4,
    [pbr::OriginalName("DATETIME_TIME")] DatetimeTime = 5,
  }

}

#endregion Designer generated code
