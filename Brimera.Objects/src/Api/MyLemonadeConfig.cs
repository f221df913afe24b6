/*
 * Configuration holding a single API key string.
 */
namespace Brimera.Objects.api
{
    public class MyLemonadeConfig
    {
        public string ApiKey { get; set; }
    }
}
