// Stand-in for Silverlight's System.Windows.Threading: one UI thread that runs posted work in
// order, and is the SynchronizationContext there, so that completed events come back on it.
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace System.Windows.Threading
{
    public class Dispatcher : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _Work = new BlockingCollection<Action>();

        public Dispatcher()
        {
            Thread thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                foreach (Action action in _Work.GetConsumingEnumerable())
                    action();
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void BeginInvoke(Action action)
        {
            _Work.Add(action);
        }

        /// <summary>Runs the action on the UI thread, waits for it and throws what it threw.</summary>
        public void Invoke(Action action)
        {
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                BeginInvoke(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                error.Throw();
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            BeginInvoke(() => d(state));
        }
    }

    public class DispatcherTimer
    {
        private Timer _Timer;

        public event EventHandler Tick;

        public TimeSpan Interval { get; set; }

        public bool IsEnabled
        {
            get { return _Timer != null; }
        }

        /// <summary>While enabled it ticks every Interval of real time on the UI thread.</summary>
        public void Start()
        {
            Dispatcher dispatcher = Application.Current.Dispatcher;
            if (_Timer == null)
                _Timer = new Timer(state => dispatcher.BeginInvoke(OnTick), null, Interval, Interval);
        }

        public void Stop()
        {
            if (_Timer != null)
                _Timer.Dispose();
            _Timer = null;
        }

        private void OnTick()
        {
            // A tick already posted when the timer was stopped is dropped.
            if (IsEnabled && Tick != null)
                Tick(this, EventArgs.Empty);
        }
    }
}
