/*
 * Android data-transfer monitor; requests to show or hide its indicator are accepted and ignored.
 */
using QuasaDex.Network.Core.DataTransferMonitor;

namespace QuasaDex.Network.Droid
{
    public class NMDataTransferMonitorService : NMAbstractDataTransferMonitorService
	{
        protected override void UpdateDataTransferIndicatorVisibility(bool visible)
        {
        }
	}
}
