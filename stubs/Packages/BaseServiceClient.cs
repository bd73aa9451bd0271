// Stand-in for the GALREVAN.Framework.ServiceClient package, which no registry serves.
using System.Net.Http;
using GALREVAN.Framework.ServiceClient.Configs;

namespace GALREVAN.Framework.ServiceClient
{
    /// <summary>
    /// Holds the HTTP client through which a service client sends its requests.
    /// </summary>
    public abstract class BaseServiceClient
    {
        protected BaseServiceClient(BaseServiceSettings settings)
        {
        }

        protected HttpClient Client { get; } = new HttpClient();
    }
}
