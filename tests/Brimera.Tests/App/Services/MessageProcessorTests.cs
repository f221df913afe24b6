using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using SelvoLio.Services;
using Xunit;

namespace Brimera.Tests.App.Services;

/// <summary>
/// The kiosk's remote commands: a command that cannot be carried out now stays queued for a later run,
/// and the run that met it ends.
/// </summary>
public sealed class MessageProcessorTests
{
    [Fact]
    public async Task A_command_that_fails_stays_queued_and_the_run_ends()
    {
        var services = new ServiceCollection()
            .AddSingleton(new MessageService(null!, null!, null!, NullLoggerFactory.Instance))
            .AddSingleton<ConfigChangeTracker>()
            .BuildServiceProvider();
        var messages = services.GetRequiredService<MessageService>();
        // Nothing can carry out the update here, so the command fails.
        var update = messages.GetOrAddExecutingMessage(new Message { MessageId = Guid.NewGuid(), Action = "UpdateKiosk", CreateDate = DateTime.Now });
        var processor = new MessageProcessor(NullLogger<MessagePollingService>.Instance, services);

        await Task.Run(processor.Run).WaitAsync(TimeSpan.FromSeconds(10));

        Assert.False(processor.IsRunning);
        Assert.Same(update, Assert.Single(messages.GetExecutingMessages()));
    }
}
