/*
 * Declares synchronous FTP upload and download, each taking a host, credentials, paths and a port
 * and returning success as a bool.
 */
namespace Brimera.TechnicalServices
{
    public interface IFtpService
    {
        bool Upload(string host, string userLogin, string password, string localPath, string remotePath, int port);
        bool Download(string host, string userLogin, string password, string localPath, string remotePath, int port);

    }
}
