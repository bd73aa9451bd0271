// Stand-in for the GALREVAN.License.Business package, which no registry serves.
using System;
using System.Threading.Tasks;

namespace GALREVAN.License.Business
{
    /// <summary>
    /// A place a licence key can come from; Order ranks the sources.
    /// </summary>
    public interface ILicenseSource
    {
        int Order { get; }

        Task<string?> GetLicense(Guid applicationId);
    }
}
