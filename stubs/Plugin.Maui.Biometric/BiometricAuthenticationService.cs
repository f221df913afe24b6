// Stand-in for the Plugin.Maui.Biometric package, which no registry here serves. This machine has
// no biometric sensor, so biometry is never available. The app's files only import the namespace;
// its BiometryService (IBiometryService.IsAvailableAsync) asks this.
namespace Plugin.Maui.Biometric;

public sealed class BiometricAuthenticationService
{
    public static BiometricAuthenticationService Default { get; } = new();

    public Task<bool> IsAvailableAsync(CancellationToken token = default) => Task.FromResult(false);
}
