/*
 * Where the hole columns come from; Manual is an alias of Config.
 */
namespace BrabeNix.DrillholeCollection
{
    public enum HoleColumnsSource
    {
        Config = 0,
        Manual = Config,
        ExtendedProperties = 1,
    }
}
