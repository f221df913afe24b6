using Microsoft.Extensions.DependencyInjection;
using SelvoLio.Views.PosHost;

namespace Brimera.Tests.App.Jobs;

public sealed partial class AppFixture
{
    /// <summary>
    /// The till's page on screen with its dialog layer mounted (what PosHostView and its Blazor host set), so the
    /// till's messages go to the pad's dialog host.
    /// </summary>
    public PadDialogHost ShowTill() => Run(s =>
    {
        var host = s.GetRequiredService<PadDialogHost>();
        host.IsMounted = host.IsOnScreen = true;
        return host;
    });

    /// <summary>Waits for the till's message box and answers it as the user would; gives the message shown.</summary>
    public async Task<string> AnswerMessageAsync(PadDialogHost host, bool? answer)
    {
        using var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(20));
        while (Run(_ => host.Message) is null)
            await Task.Delay(20, cancel.Token);
        return Run(_ =>
        {
            string message = host.Message!.Message;
            host.CloseMessage(answer);
            return message;
        });
    }
}
