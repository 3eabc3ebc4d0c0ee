/*
 * Opens the DbText table named by the first argument and prints one line per field definition,
 * then each record's values separated by tabs. An unopened table prints a message and the command
 * returns.
 */
using SoldeTec;

/// <summary>`dbtext <file>`: prints a DbText table's fields and records.</summary>
static class DbTextCommand
{
    public static Task RunAsync(string[] args)
    {
        using var table = new DbTextWrapper(args[0]);
        if (!table.DbIsOpen())
        {
            Console.WriteLine("cannot open " + args[0]);
            return Task.CompletedTask;
        }
        for (int i = 0; i < table.Structure.GetFieldCount(); i++)
        {
            // Each field object is disposed at the end of its iteration.
            using var field = table.Structure.GetField(i);
            Console.WriteLine($"{field.GetName()}: {field.GetAttributeType()}, width {field.GetWidth()}, precision {field.GetPrecision()} {field.GetUnitLabel()}");
        }
        for (int r = 0; r < table.GetTotalRecords(); r++)
        {
            Console.WriteLine(string.Join("\t", table.GetRecordObject(r).Values.Select(v => v.ObjectValue)));
        }
        return Task.CompletedTask;
    }
}
