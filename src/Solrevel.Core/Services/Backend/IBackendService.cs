/*
 * Wraps the backend's account and order calls, each returning a deserialized JSON result
 * asynchronously.
 */
using System.Threading.Tasks;

namespace Solrevel.Core
{
    public interface IBackendService
    {
        Task<LoginResultJSON> Login(string username, string password);

        Task<PasswordPolicyResultJSON> GetPasswordPolicy();

        Task<ChangePwResultJSON> ChangePassword(string password);

        Task<ResetPasswordResultJSON> ResetPassword(string email);

        Task<GetOrdersResultJSON> GetOrders();

        /// <summary>
        /// Every time-editing call takes a request object and returns the same orders result type
        /// as GetOrders.
        /// </summary>
        Task<GetOrdersResultJSON> AddStamp(AddStampRequestFURLE addStampRequest);

        Task<GetOrdersResultJSON> SetWorkTime(SetWorkTimeRequestFURLE setWorkTimeRequest);

        Task<GetOrdersResultJSON> SetAbsenceTime(SetAbsenceTimeRequestFURLE setAbsenceTimeRequest);

        Task<GetOrdersResultJSON> DeleteTime(DeleteTimeRequestFURLE deleteTimeRequest);
    }
}
