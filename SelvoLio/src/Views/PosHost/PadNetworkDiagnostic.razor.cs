/*
 * Runs a guided network check and offers recovery actions, shown as a coloured summary, details
 * for each step and a row of buttons. ActAsync is the single entry point: on start and on Retry it
 * fetches a report from the diagnostic service, and other actions go to the recovery service and
 * produce a message. ActAsync writes the shared fields and BuildRenderTree reads them. A token
 * linked to the component lifetime lets Dispose or the cancel button stop the running operation.
 * QR pairing is shown when the recovery service lists it and enabled only when CanPair is true.
 */
using SelvoLio.Resources.Languages;
using SelvoLio.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using System.Globalization;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Vérification guidée du réseau PAD. L'appairage QR n'est actif que si CanPair.
/// </summary>
public class PadNetworkDiagnostic : ComponentBase, IDisposable
{
	/// <summary>
	/// Every operation token is linked to this source, so cancelling it in Dispose also cancels a
	/// running check.
	/// </summary>
	private readonly CancellationTokenSource _Lifetime = new();
	/// <summary>
	/// Set only while ActAsync runs, so Cancel does nothing at any other time.
	/// </summary>
	private CancellationTokenSource? _Operation;
	/// <summary>
	/// Null before the first check finishes and during each Retry. The summary, the details and the
	/// action list depend on it.
	/// </summary>
	private NetworkDiagnosticReport? _Report;
	private NetworkRecoveryResult? _ActionMessage;
	/// <summary>
	/// _Disposed lets code that resumes after an await skip its state writes once the component is
	/// gone.
	/// </summary>
	private bool _Busy, _Disposed;

	private const string Styles = """
	<style>
	    .pnd { position: fixed; top: 0; right: 0; bottom: 0; left: 0; z-index: 9550; display: flex; flex-direction: column; background: var(--p-background, #fafafa); color: var(--p-on-surface, #1e1e2e); }
	    .pnd > header { border-bottom: 1px solid var(--p-divider, #ddd); }
	    .pnd main { flex: 1; min-height: 0; overflow-y: auto; padding: 8px 12px; }
	    .pnd p { margin: 8px 0; overflow-wrap: anywhere; }
	    .pnd-step { padding: 8px 0; border-top: 1px solid var(--p-divider, #ddd); }
	    .pnd-step header { display: flex; align-items: center; justify-content: space-between; }
	    .pnd-step header b { flex: 1; margin-right: 8px; }
	    .pnd-state { font-size: 13px; font-weight: bold; text-align: right; }
	    .pnd-ok { color: var(--p-success, #26733b); }
	    .pnd-warning { color: var(--p-warning, #895600); }
	    .pnd-failure { color: var(--p-error, #b42318); }
	    .pnd-unknown, .pnd-neutral, .pnd-contact { color: var(--p-muted, #666); }
	    .pnd-note { color: var(--p-muted, #666); font-size: 13px; }
	    .pnd-sum { display: block; margin: 4px 0 8px; padding: 14px 16px; border-radius: var(--pad-radius, 12px); color: #ffffff; }
	    .pnd-sum b { display: block; font-size: 18px; }
	    .pnd-sum span { display: block; margin-top: 4px; font-size: 14px; overflow-wrap: anywhere; }
	    .pnd-sum-busy { background: var(--p-brand, #1565c0); font-weight: 700; }
	    .pnd-sum-ok { background: #2e7d32; }
	    .pnd-sum-warn { background: #e65100; }
	    .pnd-sum-ko { background: #b42318; }
	    .pnd-details summary { min-height: 44px; padding: 10px 0; font-weight: 700; cursor: pointer; }
	    .pnd nav { display: flex; flex-wrap: wrap; }
	    .pnd nav button { flex: 1 1 150px; min-height: 48px; margin: 4px; padding: 8px; border: 1px solid var(--p-divider, #aaa); border-radius: 8px; background: var(--p-surface, #fff); color: inherit; font: inherit; touch-action: manipulation; }
	    .pnd button:disabled { opacity: .55; }
	</style>
	""";

	[Parameter, EditorRequired]
	public EventCallback OnBack { get; set; }

	[Inject] private ILogger<PadNetworkDiagnostic> Logger { get; set; } = null!;
	[Inject] private INetworkRecoveryService Recovery { get; set; } = null!;
	[Inject] private INetworkDiagnosticService Diagnostic { get; set; } = null!;
	/// <summary>
	/// Without a report only Retry is offered. Once a report exists, the recovery service picks the
	/// actions, which also decides whether the QR notes appear.
	/// </summary>
	private IReadOnlyList<NetworkRecoveryAction> Actions => _Report is null ? new[] { NetworkRecoveryAction.Retry } : Recovery.GetActions(_Report);

	/// <summary>
	/// ComponentBase renders once at the first await, which shows the busy banner, and again when
	/// the report arrives.
	/// </summary>
	protected override Task OnInitializedAsync() { return ActAsync(NetworkRecoveryAction.Retry); }

	private async Task ActAsync(NetworkRecoveryAction action)
	{
		// Blocks re-entry: a click while an operation runs, or a call after disposal, returns at
		// once.
		if (_Busy || _Disposed)
			return;
		// The using disposes the source at method exit, after finally has cleared _Operation, so
		// Cancel does not reach a disposed source.
		using var operation = CancellationTokenSource.CreateLinkedTokenSource(_Lifetime.Token);
		try
		{
			_Operation = operation;
			_Busy = true;
			_ActionMessage = null;
			// Retry clears the old report first, so the summary and details disappear while the
			// busy banner shows. Other actions keep the current report.
			if (action == NetworkRecoveryAction.Retry)
			{
				_Report = null;
				NetworkDiagnosticReport report = await Diagnostic.DiagnoseAsync(operation.Token);
				// If Dispose ran during the await, the report is dropped. The return still runs
				// finally.
				if (_Disposed)
					return;
				_Report = report;
				return;
			}
			NetworkRecoveryResult result = action == NetworkRecoveryAction.PairQr
				? await Recovery.PairByQrAsync()
				: await Recovery.OpenSettingsAsync(action, operation.Token);
			if (!_Disposed)
				_ActionMessage = result;
		}
		catch (OperationCanceledException)
		{
			// Reached when Cancel or disposal trips the token. After disposal no message is set.
			if (!_Disposed)
				_ActionMessage = new NetworkRecoveryResult("Vérification annulée.", "Check cancelled.");
		}
		catch (Exception ex)
		{
			// Only the exception type name is logged, and the user sees a generic retry message.
			Logger.LogWarning("Écran diagnostic indisponible ({ExceptionType})", ex.GetType().Name);
			if (!_Disposed)
				_ActionMessage = new NetworkRecoveryResult("Diagnostic indisponible ; réessayer.", "Diagnostic unavailable; retry.");
		}
		finally
		{
			// Runs on every outcome, so buttons re-enable and Cancel no longer targets a finished
			// operation.
			_Operation = null;
			_Busy = false;
		}
	}

	private void Cancel() { _Operation?.Cancel(); }
	/// <summary>
	/// Any UI culture whose two-letter code is not fr gets the English text; de-DE, for example,
	/// shows English.
	/// </summary>
	private static string Pick(string french, string english) => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr" ? french : english;

	private static string StateText(NetworkDiagnosticState state) => state switch
	{
		NetworkDiagnosticState.Ok => "OK",
		NetworkDiagnosticState.Warning => PadRes.Warning,
		NetworkDiagnosticState.Failure => PadRes.Failure,
		NetworkDiagnosticState.Neutral => Pick("Sans objet", "Not needed"),
		_ => PadRes.Unknown,
	};
	/// <summary>
	/// &amp;&amp; binds tighter than ||. The device counts as connected if the last server contact
	/// is under 30 s old, or if no step failed and a step with English title Server is Ok. Example:
	/// a contact 45 s ago with all steps Ok passes the second test, and a contact 10 s ago passes
	/// the first even with a failed step.
	/// </summary>
	private static bool IsConnected(NetworkDiagnosticReport report) => report.LastServerContactUtc is { } contact && DateTime.UtcNow - contact < TimeSpan.FromSeconds(30)
		|| !report.Steps.Any(step => step.State == NetworkDiagnosticState.Failure) && report.Steps.Any(step => step.TitleEnglish == "Server" && step.State == NetworkDiagnosticState.Ok);
	/// <summary>
	/// A failure outranks a warning, and skipped steps are ignored. Null means no active problem,
	/// which the summary shows as an incomplete check.
	/// </summary>
	private static NetworkDiagnosticStep? Problem(NetworkDiagnosticReport report) =>
		report.Steps.FirstOrDefault(step => !step.IsSkipped && step.State == NetworkDiagnosticState.Failure)
		?? report.Steps.FirstOrDefault(step => !step.IsSkipped && step.State == NetworkDiagnosticState.Warning);
	private static string RouteText(NetworkDiagnosticRoute route) => route switch
	{
		NetworkDiagnosticRoute.Wifi => Pick("Wi-Fi", "Wi-Fi"),
		NetworkDiagnosticRoute.Mobile => Pick("réseau mobile", "mobile network"),
		NetworkDiagnosticRoute.Wired => Pick("filaire", "wired"),
		NetworkDiagnosticRoute.Remote => Pick("cloud / Hub", "cloud / Hub"),
		_ => Pick("voie non déterminée", "route not determined"),
	};
	private static string ActionText(NetworkRecoveryAction action) => action switch
	{
		NetworkRecoveryAction.Retry => PadRes.Retry,
		NetworkRecoveryAction.WifiSettings => PadRes.WifiSettings,
		NetworkRecoveryAction.LocationPermission => PadRes.AllowSsid,
		NetworkRecoveryAction.LocationSettings => PadRes.EnableLocation,
		_ => PadRes.PairByQr,
	};
	/// <summary>
	/// Shows local time plus whole seconds elapsed. A contact 75.6 s ago gives (75 s); Math.Max
	/// turns a timestamp in the future into 0.
	/// </summary>
	private static string ContactText(NetworkDiagnosticReport report) => report.LastServerContactUtc is { } contact
		? $"{contact.ToLocalTime():dd/MM/yyyy HH:mm:ss} ({Math.Max(0, (int)(DateTime.UtcNow - contact).TotalSeconds)} s)"
		: PadRes.NoneSinceLaunch;

	/// <summary>
	/// Sets the flag before cancelling, so code resumed by the cancellation already sees the
	/// component as disposed.
	/// </summary>
	public void Dispose() { _Disposed = true; _Lifetime.Cancel(); _Lifetime.Dispose(); }

	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenElement(0, "section");
		__builder.AddAttribute(1, "class", "pnd");
		__builder.AddAttribute(2, "aria-label", PadRes.ConnectionDiagnostic);
		__builder.OpenElement(3, "header");
		__builder.AddAttribute(4, "class", "phd");
		__builder.OpenComponent<PadHeaderButton>(5);
		__builder.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create(this, OnBack));
		__builder.CloseComponent();
		__builder.OpenElement(8, "b");
		__builder.AddContent(9, PadRes.ConnectionDiagnostic);
		__builder.CloseElement();
		__builder.CloseElement();

		__builder.OpenElement(11, "main");
		// At most one summary is shown: the busy banner, the report summary, or nothing when idle
		// without a report, as after a cancelled or failed Retry.
		__builder.AddAttribute(12, "aria-busy", _Busy);
		if (_Busy)
		{
			__builder.OpenElement(13, "div");
			__builder.AddAttribute(14, "class", "pnd-sum pnd-sum-busy");
			__builder.AddAttribute(15, "role", "status");
			__builder.AddContent(16, PadRes.Checking);
			__builder.CloseElement();
		}
		else if (_Report is { } summary)
		{
			bool connected = IsConnected(summary);
			__builder.OpenElement(17, "div");
			// Green when connected. Otherwise red if the first problem is a failure, and orange
			// for a warning or when no problem step exists.
			__builder.AddAttribute(18, "class", "pnd-sum " + (connected ? "pnd-sum-ok" : Problem(summary)?.State == NetworkDiagnosticState.Failure ? "pnd-sum-ko" : "pnd-sum-warn"));
			__builder.AddAttribute(19, "role", "status");
			if (connected)
			{
				__builder.OpenElement(20, "b");
				__builder.AddContent(21, Pick("Tout fonctionne", "Everything works"));
				__builder.CloseElement();
				__builder.OpenElement(23, "span");
				__builder.AddContent(24, Pick("Connecté", "Connected"));
				__builder.AddMarkupContent(25, " · ");
				__builder.AddContent(26, RouteText(summary.Route));
				__builder.CloseElement();
			}
			else if (Problem(summary) is { } problem)
			{
				__builder.OpenElement(27, "b");
				__builder.AddContent(28, Pick("Problème", "Problem"));
				__builder.AddContent(29, " : ");
				__builder.AddContent(30, Pick(problem.TitleFrench, problem.TitleEnglish));
				__builder.CloseElement();
				__builder.OpenElement(32, "span");
				__builder.AddContent(33, Pick(problem.MessageFrench, problem.MessageEnglish));
				__builder.CloseElement();
			}
			else
			{
				__builder.OpenElement(34, "b");
				__builder.AddContent(35, Pick("Vérification incomplète", "Check incomplete"));
				__builder.CloseElement();
				__builder.OpenElement(37, "span");
				__builder.AddContent(38, PadRes.Unknown);
				__builder.CloseElement();
			}
			__builder.CloseElement();
		}

		__builder.OpenElement(39, "p");
		__builder.AddAttribute(40, "class", "pnd-note");
		__builder.AddContent(41, PadRes.LocalChecksOnly);
		__builder.CloseElement();

		if (_Report is { } report)
		{
			__builder.OpenElement(42, "details");
			__builder.AddAttribute(43, "class", "pnd-details");
			// Details start collapsed when connected and open otherwise.
			__builder.AddAttribute(44, "open", !IsConnected(report));
			__builder.OpenElement(45, "summary");
			__builder.AddContent(46, Pick("Détail des vérifications", "Check details"));
			__builder.CloseElement();
			__builder.OpenElement(48, "p");
			__builder.AddAttribute(49, "class", "pnd-contact");
			__builder.AddContent(50, PadRes.LastPollingContact);
			__builder.AddMarkupContent(51, " : ");
			__builder.AddContent(52, ContactText(report));
			__builder.CloseElement();
			foreach (NetworkDiagnosticStep step in report.Steps)
			{
				__builder.OpenElement(53, "article");
				__builder.AddAttribute(54, "class", "pnd-step");
				__builder.OpenElement(55, "header");
				__builder.OpenElement(56, "b");
				__builder.AddContent(57, Pick(step.TitleFrench, step.TitleEnglish));
				__builder.CloseElement();
				__builder.OpenElement(59, "span");
				// The class is the lower-cased enum name, so Failure becomes pnd-failure and
				// matches a colour rule in Styles.
				__builder.AddAttribute(60, "class", "pnd-state pnd-" + step.State.ToString().ToLowerInvariant());
				__builder.AddContent(61, StateText(step.State));
				__builder.CloseElement();
				__builder.CloseElement();
				__builder.OpenElement(63, "p");
				__builder.AddContent(64, Pick(step.MessageFrench, step.MessageEnglish));
				__builder.CloseElement();
				__builder.CloseElement();
			}
			__builder.CloseElement();
		}

		if (_ActionMessage is { } message)
		{
			__builder.OpenElement(65, "p");
			__builder.AddAttribute(66, "role", "status");
			__builder.AddContent(67, Pick(message.MessageFrench, message.MessageEnglish));
			__builder.CloseElement();
		}

		__builder.OpenElement(68, "nav");
		__builder.AddAttribute(69, "aria-label", PadRes.RecoveryActions);
		foreach (NetworkRecoveryAction action in Actions)
		{
			__builder.OpenElement(70, "button");
			__builder.AddAttribute(71, "type", "button");
			// Every action is disabled while busy. The QR button also stays disabled while CanPair
			// is false.
			__builder.AddAttribute(72, "disabled", _Busy || action == NetworkRecoveryAction.PairQr && !Recovery.CanPair);
			// Each closure captures its own action. The re-render happens when the task from
			// ActAsync completes.
			__builder.AddAttribute(73, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ActAsync(action)));
			__builder.AddContent(74, ActionText(action));
			__builder.CloseElement();
		}
		// Shown only while busy, because only then is _Operation set for Cancel.
		if (_Busy)
		{
			__builder.OpenElement(75, "button");
			__builder.AddAttribute(76, "type", "button");
			__builder.AddAttribute(77, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
			__builder.AddContent(78, PadRes.CancelCheck);
			__builder.CloseElement();
		}
		__builder.CloseElement();

		// The address note appears only when QR pairing is offered. If pairing is unavailable, a
		// second note gives a reason that depends on whether the device runs Android.
		if (Actions.Contains(NetworkRecoveryAction.PairQr))
		{
			__builder.OpenElement(79, "p");
			__builder.AddContent(80, PadRes.AddressChanged);
			__builder.CloseElement();
			if (!Recovery.CanPair)
			{
				__builder.OpenElement(81, "p");
				__builder.AddContent(82, OperatingSystem.IsAndroid() ? PadRes.FinishOrPark : PadRes.QrAndroidOnly);
				__builder.CloseElement();
			}
		}
		__builder.CloseElement();
		__builder.CloseElement();
		__builder.AddMarkupContent(84, Styles);
	}
}
