/*
 * Wipes a user's data by asking each data service to reset itself, then deleting the local files.
 */
using System.Threading.Tasks;

namespace Solrevel.Core
{
    /// <summary>
    /// Removes everything the app keeps of a user: session and preferences, orders, outbox, tracking state and local files.
    /// </summary>
    public class CleanupService : ICleanupService
    {
        private readonly ILoginDataService _loginDataService;
        private readonly ICompanyDataService _companyDataService;
        private readonly IOutboxService _outboxService;
        private readonly ITimeTrackingService _timeTrackingService;
        private readonly IFileService _fileService;

        public CleanupService(
            ILoginDataService loginDataService,
            ICompanyDataService companyDataService,
            IOutboxService outboxService,
            ITimeTrackingService timeTrackingService,
            IFileService fileService)
        {
            _loginDataService = loginDataService;
            _companyDataService = companyDataService;
            _outboxService = outboxService;
            _timeTrackingService = timeTrackingService;
            _fileService = fileService;
        }

        public async Task ResetAllData()
        {
            // The four resets are called in this fixed order before any file is deleted. The
            // returned task completes only once DeleteLocalFiles has completed.
            _timeTrackingService.ResetData();
            _outboxService.ResetData();
            _companyDataService.ResetData();
            _loginDataService.ResetData();

            await _fileService.DeleteLocalFiles();
        }
    }
}
