// Stand-in for the Brimera API server, which is not in this code: the routes the kiosk's catalogue is made with.
// The back office saves product pages and their buttons (a keyboard page for the kiosk's product wall, a modifier
// page for a product's options) on these item routes; the config object the kiosk loads lists them.
namespace Brimera.ApiServer;

public sealed partial class Handlers
{
    private void MapKiosk()
    {
        Crud("ProductPage", "/ProductPage/ProductPage");
        Crud("ProductItem", "/ProductItem/ProductItem");
    }
}
