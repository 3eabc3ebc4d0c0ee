/*
 * Reads one byte per character from a seekable stream until it reaches a NUL byte, the end of the
 * stream or an optional length cap. Calling it at the end of the stream throws.
 */
using System;
using System.IO;
using System.Text;

namespace Lanbedex.Importers.Common.Misc
{
    internal static class StreamExtensions
    {
        public static string ReadNullTerminatedString(this Stream stream, int maxLength = -1)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            if (maxLength < -1) throw new ArgumentException("MaxLength cannot be less than -1.", "maxLength");
            if (stream.Position == stream.Length) throw new EndOfStreamException("Attempting to read beyond end of file.");
            var read = new StringBuilder();
            while (stream.Position < stream.Length)
            {
                // Each byte becomes the char with the same code. The NUL is consumed but not
                // returned.
                var chr = (char)stream.ReadByte();
                if (chr == '\0')
                    break;
                read.Append(chr);

                // Both -1 and 0 mean no cap. A cap of 2 on bytes ABC returns AB and leaves C
                // unread.
                if (maxLength > 0 && read.Length >= maxLength)
                    break;
            }
            return read.ToString();
        }
    }
}
