/*
 * Declares the license service settings type, adding nothing to BaseServiceSettings.
 */
using GALREVAN.Framework.ServiceClient.Configs;

namespace GALREVAN.Dictionary.Licenses.Client.Configs
{
    public class LicenseServiceSettings : BaseServiceSettings
    {
    }


}
