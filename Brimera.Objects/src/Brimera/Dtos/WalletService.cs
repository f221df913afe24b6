/*
 * Plain record of a service name with an integer status and a message.
 */
namespace Brimera.Dtos
{
    public class WalletService
    {
        public string ServiceName { get; set; }
        public int Status { get; set; }
        public string Message { get; set; }
    }
}
