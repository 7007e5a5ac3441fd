/*
 * Shows the messages held by a MessageBoxViewModel in a RecyclerView and keeps the list current:
 * the clear button and the view model's MessageAdded event both rebuild it by swapping in a new
 * adapter over GetMessages().
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Qualeria.DroidCommon.Adapters;
using Qualeria.MobileBackend.Utils.Messages;
using Qualeria.MobileBackend.ViewModels;

// ReSharper disable once CheckNamespace
namespace Qualeria.DroidCommon.Views 
{
    /// <summary>
    /// A generic message box activity displaying messages. Allow for clearing the list.
    /// </summary>
    [Activity(Label = "My Activity")]
    public class MessageBoxActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Init();
        }

        private void Init()
        {
            SetContentView(Resource.Layout.message_box);

            _messages = FindViewById<RecyclerView>(Resource.Id.message_box_list);

            // A new view model is created for each activity instance; ResetCounter runs on it
            // before the MessageAdded handler is attached.
            _viewModel = new MessageBoxViewModel();
            var items = _viewModel.GetMessages();
            _messages.SetAdapter(CreateMessagesAdapter(items));
            _messages.SetLayoutManager(new LinearLayoutManager(this));

            var clearButton = FindViewById<Button>(Resource.Id.message_box_clear);
            clearButton.Click += delegate
            {
                _viewModel.ClearMessages();
                // The adapter is replaced rather than notified, and the swap is posted through
                // RunOnUiThread because the RecyclerView may only be changed on the UI thread.
                RunOnUiThread(() => { _messages.SetAdapter(CreateMessagesAdapter(_viewModel.GetMessages())); });
            };

            _viewModel.ResetCounter();
            // Each added message re-reads the full list and rebuilds the adapter the same way the
            // clear button does.
            _viewModel.MessageAdded += delegate { RunOnUiThread(() => { _messages.SetAdapter(CreateMessagesAdapter(_viewModel.GetMessages())); }); };
        }

        private MessageBoxAdapter CreateMessagesAdapter(List<NotificationMessageBase> messages)
        {
            // The factory passes both arguments it receives straight to NotificationMessageHolder,
            // one holder per row.
            return new MessageBoxAdapter(messages, (v, a) => new NotificationMessageHolder(v, a));
        }

        private RecyclerView _messages;
        private MessageBoxViewModel _viewModel;
    }
}
