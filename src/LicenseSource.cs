/*
 * Adapts the license service client to ILicenseSource, returning just the key string for an
 * application.
 */
using System;
using System.Threading.Tasks;
using GALREVAN.Dictionary.Licenses.Client;
using GALREVAN.License.Business;

namespace GALREVAN.Dictionary.Licenses.Client
{
    public class LicenseSource : ILicenseSource
    {
        private readonly ILicensesServiceClient _licensesServiceClient;

        public LicenseSource(ILicensesServiceClient licensesServiceClient)
        {
            _licensesServiceClient = licensesServiceClient;
        }

        public int Order => 1;

        public async Task<string?> GetLicense(Guid applicationId)
        {
            // When the client returns null, the null-conditional makes this return null instead of
            // throwing.
            return (await _licensesServiceClient.GetLicenseKey(applicationId))?.Data;
        }
    }
}
