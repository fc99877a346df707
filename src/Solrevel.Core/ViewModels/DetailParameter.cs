/*
 * Navigation parameter carrying two flags into TermsOfServiceViewModel.Init: whether a password
 * change must follow and whether the accept and reject buttons appear.
 */
using QuasaDex.MvvmCross.Core;
using QuasaDex.Misc.Core.Alerts;
using QuasaDex.Resources.Core;
using MvvmCross.Core.ViewModels;
using QuasaDex.Misc.Core.Device;

namespace Solrevel.Core
{
    public class DetailParameter
    {
        public bool ForcePasswordChange { get; set; }
        public bool ShowAcceptAndRejectOptions { get; set; }
    }
}
