/*
 * Calls the license service over HTTP for one application at a time, resolving settings stored in
 * configuration under the application id and falling back to the injected defaults. Each call
 * builds the URL, rewrites the client's default headers for that application, sends a GET and
 * deserializes the JSON body with Newtonsoft.Json. A body that yields null, or null Data, is
 * returned as null. Because headers live on the client's defaults, they persist until the next
 * call rewrites them.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using GALREVAN.Dictionary.Licenses.Client;
using GALREVAN.Dictionary.Licenses.Client.Configs;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Configuration;
using GALREVAN.Framework.ServiceClient;
using GALREVAN.Framework.ServiceClient.Configs;
using GALREVAN.LicenseService.Models;

namespace GALREVAN.Dictionary.Licenses.Client
{
    public class LicensesServiceClient : BaseServiceClient, ILicensesServiceClient
    {
        private readonly IConfiguration _configuration;

        private readonly LicenseServiceSettings _settings;

        /// <summary>
        /// Relative path appended to ServiceBaseUrl, giving "{ServiceBaseUrl}/v1/license" or
        /// "{ServiceBaseUrl}/v1/license/key".
        /// </summary>
        string baseUrl = "/v1/license";

        public LicensesServiceClient(IConfiguration configuration, LicenseServiceSettings settings)
            : base(settings)
        {
            _configuration = configuration;
            _settings = settings;
        }
        public async Task<ResponseObject<string>?> GetLicenseKey(Guid applicationId)
        {
            var url = BuildUrl(applicationId, baseUrl + "/key");
            this.BuildHttpClient(applicationId);
            using var message = await this.Client.GetAsync(url);
            var response = JsonConvert.DeserializeObject<ResponseObject<string>>(await message.Content.ReadAsStringAsync());
            // A missing body and a response without Data are both reported to callers as null.
            if (response == null || response.Data == null)
            {
                return null;
            }

            return response;
        }

        public async Task<ResponseObject<LicenseResponseModel>?> GetLicense(Guid applicationId)
        {
            var url = BuildUrl(applicationId, baseUrl);
            this.BuildHttpClient(applicationId);
            using var message = await this.Client.GetAsync(url);
            var response = JsonConvert.DeserializeObject<ResponseObject<LicenseResponseModel>>(await message.Content.ReadAsStringAsync());
            if (response == null || response.Data == null)
            {
                return null;
            }

            return response;
        }

        /// <summary>
        /// Add on default headers appends rather than replaces, so each header is removed before it
        /// is added to keep one value per request. Authorization comes from APIKey if set, else
        /// BasicAuthKey, else a Bearer token from PublicKey.
        /// </summary>
        protected virtual void BuildHttpClient(Guid applicationId)
        {
            var settings = GetLicenseSettings(applicationId);

            this.Client.DefaultRequestHeaders.Remove("X-ApplicationId");
            this.Client.DefaultRequestHeaders.Add("X-ApplicationId", applicationId.ToString());
            this.Client.DefaultRequestHeaders.Remove("X-PublicKey");

            if (!String.IsNullOrEmpty(settings.APIKey))
            {
                this.Client.DefaultRequestHeaders.Remove("Authorization");
                this.Client.DefaultRequestHeaders.Add("Authorization", settings.APIKey);
            }
            else if (!String.IsNullOrEmpty(settings.BasicAuthKey))
            {
                this.Client.DefaultRequestHeaders.Remove("Authorization");
                this.Client.DefaultRequestHeaders.Add("Authorization", settings.BasicAuthKey);
            }
            else
            {
                // X-PublicKey is only sent in the public key branch; every call removes it first.
                this.Client.DefaultRequestHeaders.Add("X-PublicKey", settings.PublicKey);

                this.Client.DefaultRequestHeaders.Remove("Authorization");
                this.Client.DefaultRequestHeaders.Add("Authorization", "Bearer " + settings.PublicKey);
            }

        }

        /// <summary>
        /// Settings are resolved again here, separately from BuildHttpClient, so each request
        /// resolves them twice.
        /// </summary>
        protected virtual string BuildUrl(Guid applicationId, string url)
        {
            var settings = GetLicenseSettings(applicationId);
            // Plain concatenation with no separator handling, so the base URL's trailing slash
            // decides the joined form.
            return settings.ServiceBaseUrl + url;
        }

        /// <summary>
        /// Looks up settings keyed by the application id's string form; a null lookup falls back to
        /// the injected defaults.
        /// </summary>
        protected virtual LicenseServiceSettings GetLicenseSettings(Guid applicationId)
        {
            var settings = _configuration.GetSetting<LicenseServiceSettings>(applicationId.ToString());
            if (settings == null)
                return _settings;
            return settings;
        }
    }
}
