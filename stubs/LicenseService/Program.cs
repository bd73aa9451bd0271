// Stand-in for the remote licensing service, which can't be had here. As a licence server's
// stand-in must, it refuses every request: 403 with an empty body, and one line that tells what.
var app = WebApplication.Create(args);
app.Run(context =>
{
    var headers = context.Request.Headers;
    Console.WriteLine($"Refused {context.Request.Method} {context.Request.Path}: X-ApplicationId {headers["X-ApplicationId"]}, Authorization {headers.Authorization}, X-PublicKey {headers["X-PublicKey"]}");
    context.Response.StatusCode = StatusCodes.Status403Forbidden;
    return Task.CompletedTask;
});
app.Run();
