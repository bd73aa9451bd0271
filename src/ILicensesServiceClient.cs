/*
 * Declares the calls for fetching an application's license key or full license.
 */
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.LicenseService.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALREVAN.Dictionary.Licenses.Client
{
    public interface ILicensesServiceClient
    {
        /// <summary>
        /// Either result may be null, which the implementation also uses for an empty response.
        /// </summary>
        Task<ResponseObject<string>?> GetLicenseKey(Guid applicationId);

        Task<ResponseObject<LicenseResponseModel>?> GetLicense(Guid applicationId);
    }
}
