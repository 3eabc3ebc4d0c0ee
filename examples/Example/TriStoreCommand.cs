/*
 * Prints point and triangle counts, colour, volume and areas for each triangulation key given
 * after the file name, disposing each result before the next.
 */
using SoldeTec;

/// <summary>`tristore <file> <name or id>...`: lists the named triangulations of a TriStore file.</summary>
static class TriStoreCommand
{
    public static Task RunAsync(string[] args)
    {
        using var store = new TriStoreWrapper(args[0]);
        foreach (var key in args[1..])
        {
            // A key that parses as an integer is looked up as an id, any other as a name, so an
            // all-digit name cannot be reached by name.
            using var t = int.TryParse(key, out int id) ? store.GetTriangulation(id) : store.GetTriangulation(key);
            // X6 prints the colour as six uppercase hex digits, for example 16711680 as FF0000.
            Console.WriteLine($"{key}: {t.GetPointsSize()} points, {t.GetTrianglesSize()} triangles, colour {t.GetColour():X6}, " +
                $"volume {t.GetVolume()}, surface area {t.GetSurfaceArea()}, plan silhouette area {t.GetPlanSilhouetteArea()}");
        }
        return Task.CompletedTask;
    }
}
