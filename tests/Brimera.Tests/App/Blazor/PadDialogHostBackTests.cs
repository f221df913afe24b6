using Brimera.Objects;
using SelvoLio.ViewModels;
using SelvoLio.Views.PosHost;
using Xunit;

namespace Brimera.Tests.App.Blazor;

/// <summary>
/// The back key on the till's dialogs (PosHostView → PadDialogHost.TryHandleBack): a line's comment laid over the
/// extras modal closes first, and the extras modal beneath stays open.
/// </summary>
public class PadDialogHostBackTests
{
    [Fact]
    public void Back_ClosesTheCommentOverTheExtrasModal_AndKeepsTheModal()
    {
        var host = new PadDialogHost { IsMounted = true, IsOnScreen = true };
        var extrasBacks = 0;
        Assert.True(host.TryShowHosted(typeof(PadExtrasModal), () => new object(), _ => extrasBacks++));
        Assert.True(host.TryShowComment(new PosCommentOverlayViewModel(null, null, null,
            new SalesOrderDetail { Name = "EXPRESSO", Qty = 1, UnitPrice = 2.5m }, null, (_, _) => host.CloseComment(), Array.Empty<string>())));

        Assert.True(host.TryHandleBack());

        Assert.Null(host.Comment);
        Assert.NotNull(host.Hosted);
        Assert.Equal(0, extrasBacks);
    }
}
