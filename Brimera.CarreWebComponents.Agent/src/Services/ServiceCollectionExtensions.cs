using Brimera.ApplicationObjects;
using Brimera.ZalneRex.Agent.Contracts;
using Brimera.CarreWebComponents.Agent.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Brimera.CarreWebComponents.Agent.Services;

/// <summary>
/// Wires the agent surface into an <see cref="IServiceCollection"/>:
/// the shared components, the HTTP clients and the web voice services.
/// </summary>
public static class ServiceCollectionExtensions
{
    /// <summary>Registers the establishment currency and the markdown renderer.</summary>
    public static IServiceCollection AddAgentComponents(this IServiceCollection services)
    {
        // A host that already registered its own instance keeps it.
        services.TryAddScoped<EstablishmentCurrency>();
        // A singleton works because the pipeline is built once and every ToHtml call makes its own
        // writer and renderer.
        services.AddSingleton<MarkdownRenderer>();
        return services;
    }

    /// <summary>Registers the agent's HTTP transport and clients, either scoped or as singletons.</summary>
    public static IServiceCollection AddAgentHttpClients(
        this IServiceCollection services,
        bool scoped)
    {
        // One lifetime applies to every client registered below; the HTTP transport itself is
        // managed by the HTTP client factory.
        var lifetime = scoped ? ServiceLifetime.Scoped : ServiceLifetime.Singleton;

        // The transport gets a long 150 second timeout, well above the HttpClient default of 100
        // seconds.
        services.AddHttpClient<AgentTransport>(client => client.Timeout = TimeSpan.FromSeconds(150));
        Register<PosCallExecutor, PosCallExecutor>(services, lifetime);

        Register<IPosAccess, UniversalPosAccess>(services, lifetime);
        // A host that registered its own network service keeps it; otherwise the agent is always online.
        services.TryAddSingleton<IAgentNetwork, AlwaysOnlineNetwork>();
        Register<IAgentClient, HttpAgentClient>(services, lifetime);
        Register<IPosActionsClient, HttpPosActionsClient>(services, lifetime);
        Register<IPosPresence, HttpPosPresence>(services, lifetime);
        Register<IMerchantIdentity, HttpMerchantIdentity>(services, lifetime);
        Register<ILlmKeyStore, HttpLlmKeyStore>(services, lifetime);
        Register<ISpeechTranscriber, HttpSpeechTranscriber>(services, lifetime);
        Register<IChoiceStats, HttpChoiceStats>(services, lifetime);
        Register<IPosFollowUps, HttpPosFollowUps>(services, lifetime);
        Register<IDocsClient, HttpDocsClient>(services, lifetime);
        return services;
    }

    /// <summary>
    /// The voice surface for the web host: the voice session, dictation and read-back
    /// run through the page's script.
    /// </summary>
    public static IServiceCollection AddAgentWebVoice(this IServiceCollection services)
    {
        services.AddScoped<IVoiceSession, WebVoiceSession>();
        services.AddScoped<ISpeechRecognizer, WebSpeechRecognizer>();
        services.AddScoped<ISpeechSynthesizer, WebSpeechSynthesizer>();
        return services;
    }

    /// <summary>
    /// Add, not TryAdd: calling AddAgentHttpClients twice adds duplicate descriptors, and resolving
    /// a single service returns the last one registered.
    /// </summary>
    private static void Register<TService, TImplementation>(IServiceCollection services, ServiceLifetime lifetime)
        => services.Add(ServiceDescriptor.Describe(typeof(TService), typeof(TImplementation), lifetime));
}
