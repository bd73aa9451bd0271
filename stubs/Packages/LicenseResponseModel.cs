// Stand-in for the GALREVAN.LicenseService.Models package, which no registry serves.
namespace GALREVAN.LicenseService.Models
{
    /// <summary>
    /// The licence record that the licensing service gives.
    /// </summary>
    public class LicenseResponseModel
    {
    }
}
