/*
 * HTTP-backed implementations of the agent, POS-action, presence, merchant, key, speech, choice,
 * follow-up and docs interfaces, with each client class sending relative paths through one shared
 * AgentTransport. Some clients keep results in memory: the action catalog, merchant cards per POS
 * id, and presence states stamped with the UTC time they were read. Presence can also be watched,
 * which runs one polling loop per POS id for as long as at least one subscription is held. A
 * transport failure surfaces as AgentUnavailableException, which the presence check and choice
 * ordering turn into fallback values.
 */
#region Usings

using System.Collections.Concurrent;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;

using Brimera.ZalneRex.Agent.Contracts;

using Microsoft.AspNetCore.Components;

#endregion

namespace Brimera.CarreWebComponents.Agent.Http
{
	public static class AgentEndpointOverride
	{
		public const string PreferenceKey = "agent.baseUrlOverride";

		/// <summary>
		/// Returns the requested URL only in a development build, when it trims to an absolute URI
		/// with an http or https scheme and a loopback host; otherwise it returns the standard URI.
		/// For example, a non-loopback host or an ftp scheme yields the standard URI even in
		/// development.
		/// </summary>
		public static Uri Resolve(string requested, Uri standard, bool developmentBuild)
		{
			if (!developmentBuild || string.IsNullOrWhiteSpace(requested) || !Uri.TryCreate(requested.Trim(), UriKind.Absolute, out Uri url))
				return standard;
			if ((url.Scheme != Uri.UriSchemeHttps && url.Scheme != Uri.UriSchemeHttp) || !url.IsLoopback)
				return standard;
			return url;
		}
	}

	public sealed class HttpAgentClient : IAgentClient
	{
		private AgentTransport httpField;

		public HttpAgentClient(AgentTransport http)
		{
			httpField = http;
		}

		public Task<AgentSetup> ReadSetupAsync(PosContext pos, CancellationToken cancellationToken = default)
		{
			// With a null pos this returns AgentSetup.None without making a request; otherwise pos
			// is not sent.
			return pos is null ? Task.FromResult(AgentSetup.None) : httpField.GetAsync<AgentSetup>("/setup", cancellationToken);
		}

		public Task<AgentAnswer> AskAsync(IReadOnlyList<ChatTurn> conversation, PosContext pos, AskOptions options, CancellationToken cancellationToken = default)
		{
			// Only this post and the choice note pass a retry value other than false; the pos
			// argument is not part of the request.
			return httpField.PostAsync<AgentAnswer>("/ask", new AskRequest(conversation, options), retry: true, cancellationToken);
		}
	}

	public sealed class HttpPosActionsClient : IPosActionsClient
	{
		private AgentTransport httpField;
		/// <summary>
		/// Filled on the first non-null fetch and then reused for the instance's lifetime; a null
		/// result leaves it empty, so the next call fetches again.
		/// </summary>
		private IReadOnlyList<ActionDeclaration> _Catalog;

		public HttpPosActionsClient(AgentTransport http)
		{
			httpField = http;
		}

		public async Task<IReadOnlyList<ActionDeclaration>> CatalogAsync(CancellationToken cancellationToken = default)
		{
			if (_Catalog is null)
				_Catalog = await httpField.GetAsync<List<ActionDeclaration>>("/actions", cancellationToken);
			return _Catalog;
		}

		public Task<PreparedAction> PrepareAsync(string tool, IReadOnlyDictionary<string, string> inputs, PosContext pos, CancellationToken cancellationToken = default)
		{
			// Copies the inputs into a new dictionary for the request body; null inputs make the
			// Dictionary constructor throw.
			return httpField.PostAsync<PreparedAction>("/actions/prepare", new PrepareRequest(tool, new Dictionary<string, string>(inputs)), retry: false, cancellationToken);
		}

		public Task<ActionResult> ConfirmAsync(string actionId, PosContext pos, CancellationToken cancellationToken = default)
		{
			// The path comes from AgentApi.Confirm and the post carries no body.
			return httpField.PostEmptyAsync<ActionResult>(AgentApi.Confirm(actionId), confirming: true, cancellationToken);
		}

		public Task<SourceResult<List<FoundProduct>>> SearchProductsAsync(PosContext pos, string term, CancellationToken cancellationToken = default)
		{
			// The term is escaped for the query string; a null term makes Uri.EscapeDataString
			// throw.
			return httpField.GetAsync<SourceResult<List<FoundProduct>>>("/products?term=" + Uri.EscapeDataString(term), cancellationToken);
		}

		public Task<SourceResult<List<FoundMachine>>> ReadMachinesAsync(PosContext pos, CancellationToken cancellationToken = default)
		{
			return httpField.GetAsync<SourceResult<List<FoundMachine>>>("/machines", cancellationToken);
		}
	}

	public sealed class HttpPosPresence : IPosPresence
	{
		private AgentTransport httpField;
		/// <summary>
		/// Last status per POS id, matched case-insensitively, paired with the UTC time it was
		/// stored.
		/// </summary>
		private readonly ConcurrentDictionary<string, (PosStatus Status, DateTime At)> _States;
		/// <summary>
		/// At most one watcher per POS id, shared by all its subscriptions.
		/// </summary>
		private readonly ConcurrentDictionary<string, Watcher> _Watchers;

		public HttpPosPresence(AgentTransport http)
		{
			httpField = http;
			_States = new ConcurrentDictionary<string, (PosStatus Status, DateTime At)>(StringComparer.OrdinalIgnoreCase);
			_Watchers = new ConcurrentDictionary<string, Watcher>(StringComparer.OrdinalIgnoreCase);
		}

		public event Action<string, PosStatus> Changed;

		public PosStatus Read(PosContext pos)
		{
			return _States.TryGetValue(pos.PosId, out var state) ? state.Status : PosStatus.Unknown;
		}

		/// <summary>
		/// A stored status is reused only when it is not Unknown and younger than maxAge, which
		/// defaults to 30 seconds. A maxAge of zero can never be beaten, so it always triggers a
		/// request, and the watch loop relies on this. The query sends whole seconds, so 90.7
		/// seconds becomes 90. Only AgentUnavailableException is mapped to Offline, and other
		/// exceptions propagate.
		/// </summary>
		public async Task<PosStatus> CheckAsync(PosContext pos, TimeSpan? maxAge = null, CancellationToken cancellationToken = default)
		{
			// Returning the answer we already hold costs no request at all.
			if (_States.TryGetValue(pos.PosId, out var previous) && previous.Status != PosStatus.Unknown && DateTime.UtcNow - previous.At < (maxAge ?? TimeSpan.FromSeconds(30)))
				return previous.Status;

			PosStatus status;
			try
			{
				status = await httpField.GetAsync<PosStatus>($"/presence?maxAge={(int)(maxAge ?? TimeSpan.FromSeconds(30)).TotalSeconds}", cancellationToken);
			}
			catch (AgentUnavailableException)
			{
				// Not being able to reach the presence endpoint counts as the POS being offline.
				status = PosStatus.Offline;
			}

			// The previous value is read before the overwrite so Changed fires only on a real
			// transition. A POS seen for the first time counts as Unknown.
			var before = Read(pos);
			_States[pos.PosId] = (status, DateTime.UtcNow);
			if (before != status)
				Changed?.Invoke(pos.PosId, status);
			return status;
		}

		public IDisposable Watch(PosContext pos)
		{
			// GetOrAdd makes concurrent watches of the same POS share one watcher; disposing the
			// returned subscription undoes this Join.
			var watcher = _Watchers.GetOrAdd(pos.PosId, _ => new Watcher(this, pos));
			watcher.Join();
			return new Subscription(watcher);
		}

		/// <summary>
		/// Poll delay used whenever the last status is not Online, which includes Unknown.
		/// </summary>
		static readonly TimeSpan S_OfflineInterval = TimeSpan.FromSeconds(20);
		static readonly TimeSpan S_OnlineInterval = TimeSpan.FromSeconds(60);

		sealed class Watcher
		{
			private HttpPosPresence _Presence;
			private PosContext _Pos;
			private readonly CancellationTokenSource _Stop;
			/// <summary>
			/// Number of live subscriptions, changed only through Interlocked.
			/// </summary>
			private int _Count;

			public Watcher(HttpPosPresence presence, PosContext pos)
			{
				_Presence = presence;
				_Pos = pos;
				_Stop = new CancellationTokenSource();
			}

			public void Join()
			{
				// Only the transition from zero to one starts the loop, whose task is discarded.
				if (Interlocked.Increment(ref _Count) == 1)
					_ = LoopAsync();
			}

			public void Leave()
			{
				// At zero the token is cancelled for good and the watcher is removed, so a later
				// Watch builds a fresh watcher instead of reusing a stopped one.
				if (Interlocked.Decrement(ref _Count) > 0)
					return;
				_Stop.Cancel();
				_Presence._Watchers.TryRemove(_Pos.PosId, out _);
			}

			async Task LoopAsync()
			{
				try
				{
					while (!_Stop.IsCancellationRequested)
					{
						// Ask less often while things work, to keep the load off the POS.
						await Task.Delay(_Presence.Read(_Pos) == PosStatus.Online ? S_OnlineInterval : S_OfflineInterval, _Stop.Token);
						await _Presence.CheckAsync(_Pos, maxAge: TimeSpan.Zero, _Stop.Token);
					}
				}
				catch (OperationCanceledException) { }
			}
		}

		sealed class Subscription : IDisposable
		{
			private Watcher _Watcher;
			/// <summary>
			/// Makes Dispose idempotent, so disposing twice never decrements the shared count
			/// twice.
			/// </summary>
			private bool _Released;

			public Subscription(Watcher watcher)
			{
				_Watcher = watcher;
			}

			public void Dispose()
			{
				if (_Released)
					return;
				_Released = true;
				_Watcher.Leave();
			}
		}
	}

	public sealed class HttpMerchantIdentity : IMerchantIdentity
	{
		private AgentTransport httpField;
		private readonly ConcurrentDictionary<string, MerchantCard> _Cache;

		public HttpMerchantIdentity(AgentTransport http)
		{
			httpField = http;
			_Cache = new ConcurrentDictionary<string, MerchantCard>(StringComparer.OrdinalIgnoreCase);
		}

		public async Task<MerchantCard> ReadAsync(PosContext pos, CancellationToken cancellationToken = default)
		{
			// Cards never expire; a null card is not cached, so the next call asks again.
			if (_Cache.TryGetValue(pos.PosId, out var card))
				return card;
			card = await httpField.GetAsync<MerchantCard>("/merchant", cancellationToken);
			if (card is not null)
				_Cache[pos.PosId] = card;
			return card;
		}
	}

	public sealed class HttpLlmKeyStore : ILlmKeyStore
	{
		private AgentTransport httpField;

		public HttpLlmKeyStore(AgentTransport http)
		{
			httpField = http;
		}

		public Task<bool> SaveAsync(PosContext pos, string provider, string key, CancellationToken cancellationToken = default)
		{
			// The provider is escaped into a single path segment, and the key travels in the PUT
			// body.
			return httpField.PutAsync<bool>("/keys/" + Uri.EscapeDataString(provider), new KeyRequest(key), cancellationToken);
		}

		public Task<bool> DeleteAsync(PosContext pos, string provider, CancellationToken cancellationToken = default)
		{
			return httpField.DeleteAsync<bool>("/keys/" + Uri.EscapeDataString(provider), cancellationToken);
		}
	}

	public sealed class HttpSpeechTranscriber : ISpeechTranscriber
	{
		private AgentTransport httpField;

		public HttpSpeechTranscriber(AgentTransport http)
		{
			httpField = http;
		}

		public Task<Transcription> TranscribeAsync(PosContext pos, string preferredProvider, byte[] audio, string mime, CancellationToken cancellationToken = default)
		{
			// The audio bytes and mime are passed to the transport as given; a null provider makes
			// the escape call throw.
			return httpField.PostBytesAsync<Transcription>("/transcribe?provider=" + Uri.EscapeDataString(preferredProvider), audio, mime, cancellationToken);
		}
	}

	public sealed class HttpChoiceStats : IChoiceStats
	{
		private AgentTransport httpField;

		public HttpChoiceStats(AgentTransport http)
		{
			httpField = http;
		}

		public async Task<IReadOnlyList<string>> OrderAsync(PosContext pos, IReadOnlyList<string> choices, CancellationToken cancellationToken = default)
		{
			// Fewer than two choices need no ordering, so no request is made.
			if (choices.Count < 2)
				return choices;
			try
			{
				return await httpField.PostAsync<List<string>>("/choices/order", choices, retry: false, cancellationToken);
			}
			catch (AgentUnavailableException)
			{
				// When the agent is unreachable the caller's order is kept; other exceptions still
				// propagate.
				return choices;
			}
		}

		public void Note(PosContext pos, string choice)
		{
			// Fire and forget: clicking an answer must never wait on a counter.
			_ = Task.Run(async () =>
			{
				try { await httpField.PostAsync<object>("/choices/note", new ChoiceRequest(choice), false, CancellationToken.None); }
				catch (Exception) { }
			});
		}
	}

	public sealed class HttpPosFollowUps : IPosFollowUps
	{
		private AgentTransport httpField;

		public HttpPosFollowUps(AgentTransport http)
		{
			httpField = http;
		}

		public async Task<IReadOnlyList<FollowUp>> ListAsync(PosContext pos, CancellationToken cancellationToken = default)
		{
			// The await converts the List result to the IReadOnlyList task type the interface
			// requires.
			return await httpField.GetAsync<List<FollowUp>>("/followups", cancellationToken);
		}

		public Task<string> SaveAsync(PosContext pos, string title, string question, CancellationToken cancellationToken = default)
		{
			return httpField.PostAsync<string>("/followups", new FollowUpRequest(title, question), retry: false, cancellationToken);
		}
	}

	public sealed class HttpDocsClient : IDocsClient
	{
		private AgentTransport httpField;

		public HttpDocsClient(AgentTransport http)
		{
			httpField = http;
		}

		public Task<List<DocSection>> SectionsAsync(string path, string term, CancellationToken cancellationToken = default)
		{
			// Both the path and the term are escaped as query values.
			return httpField.GetAsync<List<DocSection>>(
				$"/docs/sections?path={Uri.EscapeDataString(path)}&term={Uri.EscapeDataString(term)}",
				cancellationToken);
		}
	}

	/// <summary>
	/// PosId is optional and defaults to null.
	/// </summary>
	public sealed record AgentAccess(Uri BaseAddress, string Token, string PosId = null)
	{
		/// <summary>The authorization scheme the token is sent under.</summary>
		public const string Scheme = "Bearer";
	}

	/// <summary>
	/// Reports online at all times; the Changed accessors discard handlers, so the event is never
	/// raised.
	/// </summary>
	public sealed class AlwaysOnlineNetwork : IAgentNetwork
	{
		public bool IsOnline => true;

		public event Action Changed { add { } remove { } }
	}

	/// <summary>
	/// Thrown by the transport (per the callers here) when the agent cannot be reached.
	/// </summary>
	public sealed class AgentUnavailableException : Exception
	{
		public AgentUnavailableException(string message) : base(message) { }
		public AgentUnavailableException(string message, Exception inner) : base(message, inner) { }
	}
}
