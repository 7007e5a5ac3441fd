using System;
using System.Threading;
using Xamarin.Forms;

// In namespace FenbeRio so the pages reach it without a using of their own.
namespace FenbeRio
{
    /// <summary>
    /// Runs the action on the UI thread once the text has stopped changing for a short delay, so
    /// a burst of keystrokes runs it once.
    /// </summary>
    public class EntryFieldsWithThrotlingHelper
    {
        private static readonly TimeSpan Delay = TimeSpan.FromMilliseconds(500);

        private readonly Action _action;
        private CancellationTokenSource _pending;

        public EntryFieldsWithThrotlingHelper(Action action)
        {
            _action = action;
        }

        public async void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            _pending?.Cancel();
            var pending = _pending = new CancellationTokenSource();

            try
            {
                await System.Threading.Tasks.Task.Delay(Delay, pending.Token);
            }
            catch (OperationCanceledException)
            {
                return;
            }

            Device.BeginInvokeOnMainThread(_action);
        }
    }
}
