// Stand-in for the GALREVAN.Framework.ServiceClient package, which no registry serves.
namespace GALREVAN.Framework.ServiceClient.Configs
{
    /// <summary>
    /// Where a service is and the credentials that a client sends to it.
    /// </summary>
    public class BaseServiceSettings
    {
        public string? ServiceBaseUrl { get; set; }

        public string? APIKey { get; set; }

        public string? BasicAuthKey { get; set; }

        public string? PublicKey { get; set; }
    }
}
