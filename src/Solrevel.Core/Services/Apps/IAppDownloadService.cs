namespace Solrevel.Core
{
    /// <summary>
    /// Fire-and-forget: no result or completion is reported back to the caller.
    /// </summary>
    public interface IAppDownloadService
    {
        /// <summary>
        /// Opens the app download page.
        /// </summary>
        void OpenAppDownloadPage();
    }
}
