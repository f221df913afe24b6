namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>The result of one push-to-talk recording.</summary>
public sealed record Transcription(string Text, string Error);
