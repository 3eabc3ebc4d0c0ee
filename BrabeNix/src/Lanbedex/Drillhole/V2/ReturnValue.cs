namespace Lanbedex.Drillhole.V2
{
    /// <summary>
    /// Results of the persistence calls; Data_Success is DrillholeConstants.SERVICE_SUCCESS.
    /// </summary>
    public enum ReturnValue : ulong
    {
        Data_Success = 0,
        DATA_ERROR = 1,
        ErrorUnknown = 2,
    }
}
