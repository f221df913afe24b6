// Stand-in for the Plugin.Maui.Audio package, which no registry here serves. This machine has no
// sound output: a player takes the stream and plays nothing. Holds only what the app calls.
namespace Plugin.Maui.Audio;

public interface IAudioManager
{
    IAudioPlayer CreatePlayer(Stream audioStream);
}

public interface IAudioPlayer : IDisposable
{
    void Play();
}

public class AudioManager : IAudioManager
{
    public static IAudioManager Current { get; } = new AudioManager();

    public IAudioPlayer CreatePlayer(Stream audioStream) => new SilentAudioPlayer(audioStream);

    private sealed class SilentAudioPlayer(Stream audioStream) : IAudioPlayer
    {
        public void Play() { }

        public void Dispose() => audioStream.Dispose();
    }
}
