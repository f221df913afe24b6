/*
 * The AI providers OpenAi, Claude, Gemini and Mistral, numbered from zero.
 */
namespace Brimera.Objects
{
    public enum EAiProvider
    {
        OpenAi,
        Claude,
        Gemini,
        Mistral
    }
}
