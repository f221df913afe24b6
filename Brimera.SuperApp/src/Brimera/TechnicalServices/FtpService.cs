/*
 * Uploads or downloads one file over FTP with FluentFTP, opening a new authenticated connection
 * for each call and closing it when the client is disposed. Each method returns true only for
 * FtpStatus.Success. Connection and transfer exceptions are not caught here, so they reach the
 * caller.
 */
using FluentFTP;
using System.Net;

namespace Brimera.TechnicalServices
{
    public class FtpService : IFtpService
    {
        public Boolean Upload(String host, String userLogin, String password, String localPath, String remotePath, int port = 21)
        {
            using var ftp = new FtpClient(host, port)
            {
                Credentials = new NetworkCredential(userLogin, password)
            };

            
            ftp.Connect();

            // Overwrites an existing remote file, does not create missing remote directories, and
            // skips verification.
            var status = ftp.UploadFile(localPath, remotePath, FtpRemoteExists.Overwrite, false, FtpVerify.None);

            return status == FtpStatus.Success;
        }

        public Boolean Download(String host, String userLogin, String password, String localPath, String remotePath,  int port = 21)
        {
            using var ftp = new FtpClient(host, port)
            {
                Credentials = new NetworkCredential(userLogin, password)
            };

            ftp.Connect();

            // Resume continues into an existing local file rather than replacing it.
            var status = ftp.DownloadFile(localPath, remotePath, FtpLocalExists.Resume, FtpVerify.None);

            return status == FtpStatus.Success;
        }
    }
}
