/*
 * Routes every backend call through one private helper, and the public methods only choose the
 * verb, relative path and body. The helper builds the request, adds the app version header and,
 * when a session token exists, a bearer token. It posts form-encoded bodies and parses the JSON
 * reply into the requested type. The session token is read from user preferences on each call, so
 * a saved or removed token takes effect on the next request. An upgrade-required status becomes an
 * incompatible-version error, and other failures become a backend error.
 */
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.Misc.Core.Version;
using QuasaDex.Network.Core.Http;

namespace Solrevel.Core
{
    /// <summary>
    /// Talks to the TimeNet backend: form-encoded requests with the session token and the app's version,
    /// JSON replies.
    /// </summary>
    public class BackendService : IBackendService
    {
        /// <summary>
        /// Every request carries the app's version name under this header, and a 426 Upgrade
        /// Required reply is treated as a refused version.
        /// </summary>
        public const string AppVersionHeader = "X-App-Version";
        public const HttpStatusCode IncompatibleAppVersionStatusCode = HttpStatusCode.UpgradeRequired;

        private readonly INMHttpClientPool _httpClientPool;
        private readonly IConfigurationService _configurationService;
        private readonly INMVersionService _versionService;
        private readonly INMUserPreferencesService _userPreferencesService;

        public BackendService(
            INMHttpClientPool httpClientPool,
            IConfigurationService configurationService,
            INMVersionService versionService,
            INMUserPreferencesService userPreferencesService)
        {
            _httpClientPool = httpClientPool;
            _configurationService = configurationService;
            _versionService = versionService;
            _userPreferencesService = userPreferencesService;
        }

        public Task<LoginResultJSON> Login(string username, string password)
        {
            // A refused password grant is answered with 400 and the reason (RFC 6749, 5.2).
            return Send<LoginResultJSON>(HttpMethod.Post, "token", new LoginRequestFURLE(username, password), HttpStatusCode.BadRequest);
        }

        public Task<PasswordPolicyResultJSON> GetPasswordPolicy()
        {
            return Send<PasswordPolicyResultJSON>(HttpMethod.Get, "password/policy", null);
        }

        public Task<ChangePwResultJSON> ChangePassword(string password)
        {
            return Send<ChangePwResultJSON>(HttpMethod.Post, "password", new ChangePwRequestFURLE(password));
        }

        public Task<ResetPasswordResultJSON> ResetPassword(string email)
        {
            return Send<ResetPasswordResultJSON>(HttpMethod.Post, "password/reset", new ResetPasswordRequestFURLE(email));
        }

        public Task<GetOrdersResultJSON> GetOrders()
        {
            return Send<GetOrdersResultJSON>(HttpMethod.Get, "orders", null);
        }

        public Task<GetOrdersResultJSON> AddStamp(AddStampRequestFURLE addStampRequest)
        {
            return Send<GetOrdersResultJSON>(HttpMethod.Post, "orders/stamp", addStampRequest);
        }

        public Task<GetOrdersResultJSON> SetWorkTime(SetWorkTimeRequestFURLE setWorkTimeRequest)
        {
            return Send<GetOrdersResultJSON>(HttpMethod.Post, "orders/worktime", setWorkTimeRequest);
        }

        public Task<GetOrdersResultJSON> SetAbsenceTime(SetAbsenceTimeRequestFURLE setAbsenceTimeRequest)
        {
            return Send<GetOrdersResultJSON>(HttpMethod.Post, "orders/absencetime", setAbsenceTimeRequest);
        }

        public Task<GetOrdersResultJSON> DeleteTime(DeleteTimeRequestFURLE deleteTimeRequest)
        {
            return Send<GetOrdersResultJSON>(HttpMethod.Post, "orders/deletetime", deleteTimeRequest);
        }

        /// <summary>
        /// alsoExpectedStatusCode names one non-success status whose body is still parsed as T.
        /// When it is null, only 2xx replies are parsed, since no status equals null.
        /// </summary>
        private async Task<T> Send<T>(HttpMethod method, string path, IHTTPByteContent content, HttpStatusCode? alsoExpectedStatusCode = null)
        {
            // Read on every call. An empty or missing token means no Authorization header is sent.
            string sessionId = _userPreferencesService.GetString(LoginDataService.SessionIdKey);
            string appVersion = _versionService.CurrentVersionName;

            // Trimming the base's trailing slashes leaves exactly one slash before the path,
            // whether or not the base ends in one. E.g. a base ending "/api/" plus "orders" gives
            // "/api/orders".
            var request = new HttpRequestMessage(method, _configurationService.BaseUrl.TrimEnd('/') + "/" + path);
            request.Headers.Add(AppVersionHeader, appVersion);
            if (!string.IsNullOrEmpty(sessionId))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", sessionId);
            }
            if (content != null)
            {
                // The request object builds its own form-encoded content; GET calls pass null and
                // send no body.
                request.Content = content.CreateFormUrlEncodedContent();
            }

            HttpResponseMessage response = await _httpClientPool.GetOrCreateHttpClient().SendAsync(request);
            // The body is read before the status checks so that the version error can parse it.
            string body = await response.Content.ReadAsStringAsync();

            // Checked before the general failure test, so a 426 always yields the version error,
            // carrying the parsed reply and the version that was sent.
            if (response.StatusCode == IncompatibleAppVersionStatusCode)
            {
                throw new IncompatibleAppVersionException(JsonConvert.DeserializeObject<IncompatibleAppVersionError>(body), appVersion);
            }
            // E.g. Login passes 400: a 400 reply is parsed into LoginResultJSON, while a 401
            // throws with the response and the token used.
            if (!response.IsSuccessStatusCode && response.StatusCode != alsoExpectedStatusCode)
            {
                throw new BackendException(response, sessionId);
            }

            return JsonConvert.DeserializeObject<T>(body);
        }
    }
}
