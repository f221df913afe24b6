using System;
using System.Runtime.CompilerServices;
using Microsoft.Maui.ApplicationModel;
using Serilog;

namespace SelvoLio;

/// <summary>
/// Makes sure a workflow callback gets at most one failure report after the step has answered.
/// </summary>
internal static class WorkFlowCallback
{
	/// <summary>
	/// Weak keys let the flag die with the step delegate, so finished workflows are not kept alive.
	/// </summary>
	private static readonly ConditionalWeakTable<Action<bool?>, StrongBox<bool>> S_Returned =
		new ConditionalWeakTable<Action<bool?>, StrongBox<bool>>();

	/// <summary>
	/// Exécute une étape <c>execute</c> en lui fournissant un callback qui rappelle <c>callback</c>
	/// du workflow. Si <c>execute</c> lève une exception de manière synchrone, le workflow est
	/// signalé en échec en appelant <c>callback(false)</c>.
	/// </summary>
	public static void Run(Action<bool?> callback, Action<Action<bool?>> execute, string workFlow)
	{
		var returned = new StrongBox<bool>();
		Action<bool?> step = success =>
		{
			returned.Value = true;
			callback(success);
		};

		// Registration must precede execute, or a synchronous failure could not see whether step
		// already answered.
		S_Returned.Add(step, returned);

		try
		{
			execute(step);
		}
		catch (Exception ex)
		{
			Log.Error(ex, "WorkFlow en échec : {WorkFlow}", workFlow);
			Fail(step);
		}
	}

	public static void Fail(Action<bool?> callback)
	{
		if (callback is null)
		{
			return;
		}

		MainThread.BeginInvokeOnMainThread(() =>
		{
			// An unregistered callback is always failed; a registered one only if it never
			// answered.
			if (!S_Returned.TryGetValue(callback, out var returned) || !returned.Value)
			{
				callback(false);
			}
		});
	}
}
