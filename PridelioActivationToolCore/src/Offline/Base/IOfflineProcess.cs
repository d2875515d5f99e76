namespace Pridelio.ActivationTool.Core.Offline.Base
{
    /// <summary>
    /// One step of an offline flow.
    /// </summary>
    interface IOfflineProcess
    {
        void Execute(OfflineFlowData context);
    }
}
