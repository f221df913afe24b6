/*
 * Points SystemConfig.AppCode at a unique name so that the base data path is fresh. It checks that
 * ExportLogs returns null while no logs folder exists. It then writes a log still held open for
 * writing and reads that log back out of the zip the export returns. The finally block restores
 * the earlier AppCode and deletes the folder.
 */
using System.IO.Compression;
using Brimera.ApplicationObjects;
using SelvoLio.Services;
using Xunit;

namespace Brimera.Tests.Vms;

/// <summary>The developer menu's log export: the logs folder zipped beside it, nothing when there are no logs.</summary>
public class LogExportServiceTests
{
    [Fact]
    public void ExportLogs_ZipsTheLogStillOpenForWriting_AndGivesNullWithoutLogs()
    {
        var appCode = SystemConfig.AppCode;
        SystemConfig.AppCode = "vms-logs-" + Guid.NewGuid().ToString("N");
        var baseDir = SystemConfig.GetBaseDirDataPath();
        try
        {
            Assert.Null(LogExportService.ExportLogs());

            Directory.CreateDirectory(Path.Combine(baseDir, "logs"));
            // FileShare.Read lets the export open the file while this stream still holds it for
            // writing. The flush puts the bytes in the file before the export reads it.
            using (var log = new FileStream(Path.Combine(baseDir, "logs", "app-20261213.log"), FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                log.Write("started\n"u8);
                log.Flush();
                var zipPath = LogExportService.ExportLogs();

                using var zip = ZipFile.OpenRead(zipPath!);
                // The zip entry is named by the bare file name, without the logs folder in front.
                using var reader = new StreamReader(zip.GetEntry("app-20261213.log")!.Open());
                Assert.Equal("started\n", reader.ReadToEnd());
            }
        }
        finally
        {
            SystemConfig.AppCode = appCode;
            Directory.Delete(baseDir, true);
        }
    }
}
