using System;
using System.Threading;
using System.Threading.Tasks;

namespace QuasaDex.Misc.Core.Timer
{
	/// <summary>
	/// Replacement for System.Threading.Timer. We need this since in the iOS timer implementation, the timer callback is on the same thread as the caller thread, causing performance issues when using a timer for updating animations.
	/// </summary>
	public class NMTimer
	{
		readonly int _delay;
		CancellationTokenSource _cancellationTokenSource;
		public Action Callback { get; private set; }

		/// <summary>
		/// Constructs a timer with a given delay and calback
		/// </summary>
		/// <param name="millis">Millis.</param>
		/// <param name="callback">Callback.</param>
		public NMTimer(int millis, Action callback)
		{
			_delay = millis;
			Callback = callback;
		}

		/// <summary>
		/// Starts the timer.
		/// </summary>
		public void Start()
		{
			// Calling Start while a run is pending does nothing; each Start fires at most once.
			if (_cancellationTokenSource == null)
			{
				_cancellationTokenSource = new CancellationTokenSource();
				Execute();
			}
		}

		/// <summary>
		/// Cancels the timer, i.e. prevents it from going off.
		/// </summary>
		public void Cancel()
		{
			if (_cancellationTokenSource != null)
			{
				_cancellationTokenSource.Cancel();
				_cancellationTokenSource = null;
			}
		}

		async void Execute()
		{
			try
			{
				// Copied locally because Cancel nulls the field while the delay is awaited.
				CancellationToken token = _cancellationTokenSource.Token;
				await Task.Delay(_delay, token);

				// Catches a Cancel that arrives after the delay finished but before this
				// continuation ran.
				token.ThrowIfCancellationRequested();
				// Cleared before the callback so the callback can call Start again.
				_cancellationTokenSource = null;

				Callback?.Invoke();
			}
			catch (OperationCanceledException)
			{
				// Timer has been cancelled
			}

		}

	}
}
