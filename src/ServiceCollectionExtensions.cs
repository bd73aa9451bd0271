/*
 * Registers the license client components only when the LicenseServiceSettings section binds to a
 * non-null object; otherwise the collection is returned unchanged.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.Dictionary.Licenses.Client;
using GALREVAN.Dictionary.Licenses.Client.Configs;
using GALREVAN.License.Business;

namespace GALREVAN.Dictionary.Licenses.Client
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection RegisterLicensesClientComponents(this IServiceCollection services, IConfiguration configuration)
        {
            var settings = configuration.GetSection("LicenseServiceSettings").Get<LicenseServiceSettings>();

            if (settings == null)
                return services;

            // This singleton is the default settings object LicensesServiceClient falls back to.
            services.AddSingleton(settings);

            // Scoped, so each scope gets its own client.
            services.AddScoped<ILicensesServiceClient, LicensesServiceClient>();
            services.AddScoped<ILicenseSource, LicenseSource>();

            return services;
        }
    }
}
