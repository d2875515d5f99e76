namespace Pridelio.Shared
{
    /// <summary>
    /// Whether a licence process has run to its end; a result is Complete when it is handed over.
    /// </summary>
    public enum ProcessStatus
    {
        InProgress = 0,
        Complete = 1
    }
}
