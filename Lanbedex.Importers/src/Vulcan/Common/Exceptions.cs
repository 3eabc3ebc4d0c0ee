/*
 * Gives corrupt files and unsupported or malformed formats separate exception types so callers can
 * catch each case on its own.
 */
using System;

namespace Lanbedex.Importers.Vulcan.Common;

public class VulcanFileCorruptException : Exception {
    public VulcanFileCorruptException(string msg) : base(msg) { }
}
public class VulcanFileFormatException : Exception {
    public VulcanFileFormatException(string msg) : base(msg) { }
}
