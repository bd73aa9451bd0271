/*
 * Each test builds a fresh service provider from in-memory settings through
 * RegisterLicensesClientComponents and aims it at an HttpListener on a free loopback port. It then
 * checks what the client returns for a canned body and which path and headers reached the
 * listener. The constructor starts Serve, which records each request and answers it with _body
 * until Dispose closes the listener. xUnit makes a new instance per test, so _body and _requests
 * start empty each time.
 */
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Text;
using GALREVAN.Dictionary.Licenses.Client;
using GALREVAN.License.Business;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GALREVAN.Dictionary.Licenses.Client.Tests
{
    /// <summary>
    /// Reaches the client as a host does; the service here answers every request with _body.
    /// </summary>
    public class LicensesClientTests : IDisposable
    {
        /// <summary>
        /// Static, so every test in a run shares this one id.
        /// </summary>
        private static readonly Guid ApplicationId = Guid.NewGuid();

        private readonly HttpListener _listener = new HttpListener();

        /// <summary>
        /// Kept in arrival order, so tests that make two calls can read them as [0] and [1].
        /// </summary>
        private readonly List<(string Path, NameValueCollection Headers)> _requests = new();

        private readonly string _url;

        private string _body = "";

        public LicensesClientTests()
        {
            // Binding port 0 lets the system pick a free port, which is read and then released so
            // the listener can take it.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            _url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port;
            port.Stop();
            _listener.Prefixes.Add(_url + "/");
            _listener.Start();
            // Not awaited, so the loop keeps serving in the background for the listener's life.
            _ = Serve();
        }

        public void Dispose() => _listener.Close();

        private async Task Serve()
        {
            while (true)
            {
                var context = await _listener.GetContextAsync();
                // Recorded before the reply goes out, so the entry exists once the client's call
                // returns.
                _requests.Add((context.Request.Url!.AbsolutePath, context.Request.Headers));
                // An empty _body sends a zero-length reply, which is one of the no-data cases.
                context.Response.Close(Encoding.UTF8.GetBytes(_body), false);
            }
        }

        /// <summary>
        /// Keys are flat configuration paths; for example, LicenseServiceSettings:APIKey binds
        /// APIKey in the LicenseServiceSettings section.
        /// </summary>
        private IServiceProvider Services(params (string Key, string? Value)[] settings)
        {
            var configuration = new ConfigurationBuilder()
                .AddInMemoryCollection(settings.Select(s => KeyValuePair.Create(s.Key, s.Value)))
                .Build();
            var services = new ServiceCollection().AddSingleton<IConfiguration>(configuration);
            services.RegisterLicensesClientComponents(configuration);
            return services.BuildServiceProvider().CreateScope().ServiceProvider;
        }

        /// <summary>
        /// Adds one credential under LicenseServiceSettings alongside the listener's URL.
        /// </summary>
        private IServiceProvider Services(string key, string value)
        {
            return Services(("LicenseServiceSettings:ServiceBaseUrl", _url), ("LicenseServiceSettings:" + key, value));
        }

        [Fact]
        public void NothingIsRegisteredWithoutTheSettingsSection()
        {
            var services = Services(("Other:ServiceBaseUrl", _url));

            Assert.Null(services.GetService<ILicenseSource>());
            Assert.Null(services.GetService<ILicensesServiceClient>());
        }

        [Fact]
        public async Task SourceGivesTheKeyFromTheService()
        {
            // The lower-case data field still becomes the key the source gives.
            _body = "{\"data\":\"the-key\"}";
            var source = Services("APIKey", "api-key").GetRequiredService<ILicenseSource>();

            Assert.Equal("the-key", await source.GetLicense(ApplicationId));
            Assert.Equal(1, source.Order);
            Assert.Equal("/v1/license/key", _requests.Single().Path);
            // The application id is sent in the X-ApplicationId header, not in the path.
            Assert.Equal(ApplicationId.ToString(), _requests.Single().Headers["X-ApplicationId"]);
        }

        [Fact]
        public async Task ClientGivesTheLicenseRecord()
        {
            _body = "{\"data\":{}}";
            var client = Services("APIKey", "api-key").GetRequiredService<ILicensesServiceClient>();

            Assert.NotNull((await client.GetLicense(ApplicationId))?.Data);
            // The record comes from /v1/license, while the key comes from /v1/license/key.
            Assert.Equal("/v1/license", _requests.Single().Path);
        }

        [Theory]
        [InlineData("{\"data\":null}")]
        [InlineData("")]
        public async Task NoDataGivesNull(string body)
        {
            _body = body;
            var services = Services("APIKey", "api-key");
            var client = services.GetRequiredService<ILicensesServiceClient>();

            Assert.Null(await client.GetLicenseKey(ApplicationId));
            Assert.Null(await client.GetLicense(ApplicationId));
            Assert.Null(await services.GetRequiredService<ILicenseSource>().GetLicense(ApplicationId));
        }

        /// <summary>
        /// APIKey and BasicAuthKey go into Authorization as given, while PublicKey is sent as
        /// Bearer plus the key and also as X-PublicKey.
        /// </summary>
        [Theory]
        [InlineData("APIKey", "api-key", "api-key", null)]
        [InlineData("BasicAuthKey", "Basic basic-key", "Basic basic-key", null)]
        [InlineData("PublicKey", "public-key", "Bearer public-key", "public-key")]
        public async Task OneAuthorizationSchemeIsSent(string key, string value, string authorization, string? publicKey)
        {
            await Services(key, value).GetRequiredService<ILicensesServiceClient>().GetLicenseKey(ApplicationId);

            Assert.Equal(authorization, _requests.Single().Headers["Authorization"]);
            Assert.Equal(publicKey, _requests.Single().Headers["X-PublicKey"]);
        }

        [Fact]
        public async Task ApplicationSectionOverridesTheDefaultSettings()
        {
            // Settings under a section named by the application id apply only to that id; here
            // they add an /own path prefix and a public key.
            var client = Services(
                ("LicenseServiceSettings:ServiceBaseUrl", _url),
                ("LicenseServiceSettings:APIKey", "api-key"),
                (ApplicationId + ":ServiceBaseUrl", _url + "/own"),
                (ApplicationId + ":PublicKey", "own-key")).GetRequiredService<ILicensesServiceClient>();

            await client.GetLicenseKey(ApplicationId);
            await client.GetLicenseKey(Guid.NewGuid());

            Assert.Equal("/own/v1/license/key", _requests[0].Path);
            Assert.Equal("Bearer own-key", _requests[0].Headers["Authorization"]);
            Assert.Equal("/v1/license/key", _requests[1].Path);
            Assert.Equal("api-key", _requests[1].Headers["Authorization"]);
            // The other id gets only the defaults, so the overriding public key is not sent.
            Assert.Null(_requests[1].Headers["X-PublicKey"]);
        }
    }
}
