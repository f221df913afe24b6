// Stand-in for the dispatcher of MAUI's platform host, which exists only in platform builds of MAUI:
// one UI thread that runs the work queued for it, in order, and the timers that tick on it; what awaits on that
// thread goes on on it, as on a platform's UI thread.
using System.Collections.Concurrent;
using Microsoft.Maui.Dispatching;

namespace Microsoft.Maui;

public sealed class HostDispatcher : IDispatcher, IDispatcherProvider
{
    readonly BlockingCollection<Action> _Queue = new();
    readonly Thread _Thread;

    public HostDispatcher()
    {
        _Thread = new Thread(() =>
        {
            SynchronizationContext.SetSynchronizationContext(new Context(this));
            foreach (var work in _Queue.GetConsumingEnumerable())
            {
                try { work(); }
                catch (Exception e) { Console.Error.WriteLine(e); }
            }
        }) { IsBackground = true, Name = "UI" };
        _Thread.Start();
    }

    public bool IsDispatchRequired => Thread.CurrentThread != _Thread;

    public bool Dispatch(Action action)
    {
        _Queue.Add(action);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        _ = Task.Delay(delay).ContinueWith(_ => Dispatch(action));
        return true;
    }

    public IDispatcherTimer CreateTimer() => new Timer(this);

    /// <summary>The app has one UI thread: every thread dispatches to it.</summary>
    public IDispatcher GetForCurrentThread() => this;

    /// <summary>Runs the function on the UI thread and waits for its result.</summary>
    public T Invoke<T>(Func<T> function)
    {
        if (!IsDispatchRequired)
            return function();
        var done = new TaskCompletionSource<T>();
        Dispatch(() =>
        {
            try { done.SetResult(function()); }
            catch (Exception e) { done.SetException(e); }
        });
        return done.Task.GetAwaiter().GetResult();
    }

    /// <summary>The UI thread's context: work posted to it is queued for the UI thread.</summary>
    sealed class Context(HostDispatcher dispatcher) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback callback, object state) => dispatcher.Dispatch(() => callback(state));

        public override void Send(SendOrPostCallback callback, object state) => dispatcher.Invoke(() =>
        {
            callback(state);
            return 0;
        });

        public override SynchronizationContext CreateCopy() => this;
    }

    sealed class Timer : IDispatcherTimer
    {
        readonly HostDispatcher _Dispatcher;
        System.Threading.Timer _Timer;

        public Timer(HostDispatcher dispatcher) => _Dispatcher = dispatcher;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => _Timer != null;
        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            _Timer = new System.Threading.Timer(_ => _Dispatcher.Dispatch(() =>
            {
                if (!IsRepeating)
                    Stop();
                Tick?.Invoke(this, EventArgs.Empty);
            }), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            _Timer?.Dispose();
            _Timer = null;
        }
    }
}
