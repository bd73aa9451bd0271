// Stand-in for the GALREVAN.Framework.Configuration package, which no registry serves.
using Microsoft.Extensions.Configuration;

namespace GALREVAN.Framework.Configuration
{
    public static class ConfigurationExtensions
    {
        /// <summary>
        /// Binds the section named by key, or gives null where there is no such section.
        /// </summary>
        public static T? GetSetting<T>(this IConfiguration configuration, string key)
        {
            return configuration.GetSection(key).Get<T>();
        }
    }
}
