
/*
 * Closes an overlay by running the action given at construction; each Close call runs it again.
 */
namespace Brimera.TechnicalServices;

public sealed class OverlayHandle
{
    private readonly Action _CloseAction;

    internal OverlayHandle(Action closeAction)
    {
        _CloseAction = closeAction;
    }

    public void Close()
    {
        _CloseAction();
    }
}
