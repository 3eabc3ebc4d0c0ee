namespace BrabeNix.Discovery
{
    /// <summary>
    /// The hub environments a host can choose with WithEnvironment.
    /// </summary>
    public enum NexusEnvironment
    {
        Local = 0,
        Dev = 1,
        Staging = 2,
        Production = 3,
    }
}
