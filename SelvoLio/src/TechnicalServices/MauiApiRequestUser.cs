using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.DependencyInjection;

namespace SelvoLio.TechnicalServices;

/// <summary>
/// The login the transport puts in each request's user agent: the till's current user (the machine's name while
/// nobody is logged in). UserService is looked up on each read, since it sends through the transport itself.
/// </summary>
public class MauiApiRequestUser : IApiRequestUser
{
    private readonly IServiceProvider _ServiceProvider;

    public MauiApiRequestUser(IServiceProvider serviceProvider)
    {
        _ServiceProvider = serviceProvider;
    }

    public string UserLogin => _ServiceProvider.GetService<UserService>()?.GetCurrentUserLogin();
}
