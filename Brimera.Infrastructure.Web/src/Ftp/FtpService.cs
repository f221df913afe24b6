/*
 * Implements the FTP service contract by writing a console line that describes each requested
 * download or upload, then returning true.
 */
using Brimera.TechnicalServices;
using System;

namespace Brimera.Infrastructure.Ftp;

public class FtpService : IFtpService
{

    public bool Download(string host, string userLogin, string password, string localPath, string remotePath, int port)
    {
        Console.WriteLine($"[FtpService] Downloading from {host}:{port} ({remotePath}) to {localPath}");
        // This always returns true, so callers see every transfer as successful.
        return true;
    }

    public bool Upload(string host, string userLogin, string password, string localPath, string remotePath, int port)
    {
        Console.WriteLine($"[FtpService] Uploading from {localPath} to {host}:{port} ({remotePath})");
        return true;
    }
}
