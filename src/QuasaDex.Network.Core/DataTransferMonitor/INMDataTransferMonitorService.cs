/*
 * Contract for reporting when a network data transfer starts and stops.
 */
namespace QuasaDex.Network.Core.DataTransferMonitor
{
    public interface INMDataTransferMonitorService
    {
        void StartDataTransfer();
        void StopDataTransfer();
    }
}
