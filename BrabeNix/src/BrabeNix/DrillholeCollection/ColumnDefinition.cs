/*
 * Describes one DataTable column: its name in the table, the attribute id that routes values to
 * it, and its data type.
 */
using System;

namespace BrabeNix.DrillholeCollection
{
    public class ColumnDefinition
    {
        public string Name { get; set; }
        public string Id { get; set; }
        public Type Type { get; set; }
    }

}
