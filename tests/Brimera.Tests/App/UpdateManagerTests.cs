/*
 * Serves a version file and an installer over HttpListener on a free loopback port, then checks
 * that UpdateManager downloads only when the published version is above its own, 1.1.0.0.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using SelvoLio.Services;
using Xunit;

namespace Brimera.Tests.App;

public class UpdateManagerTests
{
    /// <summary>Serves on 127.0.0.1 the version file (publishing the given version) and the installer.</summary>
    private static (HttpListener Listener, string VersionUrl) Serve(string version)
    {
        // Port 0 gives a free port; the probe stops at once so HttpListener can take it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string baseUrl = $"http://127.0.0.1:{port}/";
        var listener = new HttpListener();
        listener.Prefixes.Add(baseUrl);
        listener.Start();
        string versionJson = "{\"version\":\"" + version + "\",\"url\":\"" + baseUrl + "setup.exe\"}";
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                // Any path ending in .json gets the version JSON, and every other path, the
                // installer URL included, gets the text "installer".
                byte[] body = Encoding.UTF8.GetBytes(context.Request.Url!.AbsolutePath.EndsWith(".json") ? versionJson : "installer");
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            }
        });
        return (listener, baseUrl + "version.json");
    }

    [Theory]
    [InlineData("1.2.0.0", true)]
    [InlineData("1.1.0.0", false)]
    public async Task Only_a_newer_published_version_is_downloaded(string published, bool downloaded)
    {
        var (listener, versionUrl) = Serve(published);
        try
        {
            // The third argument is given a name unique to this run.
            var manager = new UpdateManager(versionUrl, new Version(1, 1, 0, 0), "Test_" + Guid.NewGuid().ToString("N"));
            Assert.Equal(downloaded, await manager.CheckAndDownloadAsync());
        }
        finally
        {
            // Closing ends the serve loop's IsListening check; the loop's task is discarded, so
            // nothing awaits it.
            listener.Close();
        }
    }
}
