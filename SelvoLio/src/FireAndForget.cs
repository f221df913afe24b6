using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Dispatching;
using Serilog;

namespace SelvoLio;

public static class FireAndForget
{
	/// <summary>
	/// The continuation only runs on fault: NotOnRanToCompletion and NotOnCanceled leave faulted as
	/// the single case, so Exception is never null here.
	/// </summary>
	public static void Forget(this Task task, [CallerMemberName] string caller = null!)
	{
		task.ContinueWith(faulted =>
		{
			Log.Error(faulted.Exception!.GetBaseException(), "Tâche lancée sans attente en échec : {Caller}", caller);
		}, CancellationToken.None, TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
	}

	/// <summary>
	/// Lance une étape de WorkFlow sans attente. En cas d'échec de la tâche, l'exception est
	/// journalisée et l'échec est signalé au callback du WorkFlow.
	/// </summary>
	/// <param name="task"></param>
	/// <param name="callback">Callback du WorkFlow à prévenir en cas d'échec</param>
	/// <param name="caller">méthode appelante</param>
	public static void Forget(this Task task, Action<bool?> callback, [CallerMemberName] string caller = null!)
	{
		// Same fault-only continuation; the step failure is logged and then reported to the
		// workflow callback.
		task.ContinueWith(faulted =>
		{
			Log.Error(faulted.Exception!.GetBaseException(), "Étape de WorkFlow en échec : {Caller}", caller);
			// Fail posts to the main thread and skips the callback if the step already reported a
			// result.
			WorkFlowCallback.Fail(callback);
		}, CancellationToken.None, TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
	}

	public static void OnMainThread(Func<Task> work)
	{
		// The task is created on the main thread; its fault is logged under this method's name, as
		// the caller is captured here.
		MainThread.BeginInvokeOnMainThread(() => Forget(work.Invoke()));
	}

	public static void DispatchSafe(this IDispatcher dispatcher, Func<Task> work)
	{
		dispatcher.Dispatch(() => Forget(work.Invoke()));
	}
}
