// Plays the host: registers the client from appsettings.json and asks for each application id given.
using GALREVAN.Dictionary.Licenses.Client;
using GALREVAN.License.Business;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

var configuration = new ConfigurationBuilder().SetBasePath(AppContext.BaseDirectory).AddJsonFile("appsettings.json").Build();
var services = new ServiceCollection().AddSingleton<IConfiguration>(configuration);
services.RegisterLicensesClientComponents(configuration);
using var scope = services.BuildServiceProvider().CreateScope();
// GetService, not GetRequiredService, because registration is skipped when the configuration has
// no LicenseServiceSettings section, which leaves the source null.
var source = scope.ServiceProvider.GetService<ILicenseSource>();
if (source == null)
{
    Console.WriteLine("No LicenseServiceSettings section: nothing is registered.");
    return;
}

var client = scope.ServiceProvider.GetRequiredService<ILicensesServiceClient>();
// Each argument must parse as a GUID, and Guid.Parse throws on the first one that doesn't.
foreach (var applicationId in args.Select(Guid.Parse))
{
    // A null key, as when the service gives no data, prints as none.
    var key = await source.GetLicense(applicationId) ?? "none";
    // Only whether a record came back is printed, not its contents.
    var record = await client.GetLicense(applicationId) == null ? "none" : "given";
    Console.WriteLine($"{applicationId}: key {key}, record {record}");
}
