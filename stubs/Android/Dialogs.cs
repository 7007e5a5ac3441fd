// Stand-in for the dialogs of Android.App (Dialog, AlertDialog and its Builder, ProgressDialog): a shown dialog is
// recorded by the device, which can press its buttons and list items.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Dialog : Java.Lang.Object
    {
        internal readonly FrameLayout Content;
        internal readonly Activity Owner;
        internal string TitleText, MessageText;
        internal readonly List<DialogButton> Buttons = new List<DialogButton>();
        internal IListAdapter Adapter;
        internal string[] Items;
        internal EventHandler<DialogClickEventArgs> ItemHandler;
        internal Action OnDismissed, OnCanceled;
        internal bool Cancelable = true;
        bool _created;

        public Dialog(Context context)
        {
            Context = context;
            Owner = AndroidDevice.OwnerOf(context);
            Content = new FrameLayout(context) { Window = this };
        }

        public Context Context { get; }
        public bool IsShowing { get; private set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        public void SetCancelable(bool flag) => Cancelable = flag;
        public void SetTitle(string title) => TitleText = title;
        public void SetDismissMessage(Message msg) { }

        public void SetContentView(int layoutResID)
        {
            Content.RemoveAllViews();
            LayoutInflater.From(Context).Inflate(layoutResID, Content, true);
        }

        public T FindViewById<T>(int id) where T : View => Content.FindViewById<T>(id);

        public void Show()
        {
            if (!_created)
            {
                _created = true;
                OnCreate(null);
            }
            if (IsShowing) return;
            IsShowing = true;
            AndroidDevice.ShowDialog(this);
        }

        public void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            AndroidDevice.DismissDialog(this);
            OnDismissed?.Invoke();
        }

        public void Cancel()
        {
            if (IsShowing) OnCanceled?.Invoke();
            Dismiss();
        }

        internal void AddButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            Buttons.RemoveAll(b => b.Which == which);
            Buttons.Add(new DialogButton { Which = which, Text = text, Handler = handler });
        }

        /// <summary>A press of a button (which &lt; 0) or of a list item (which &gt;= 0); then the dialog closes, as AlertDialog's do.</summary>
        internal void Press(int which)
        {
            var args = new DialogClickEventArgs(which);
            if (which >= 0) ItemHandler?.Invoke(this, args);
            else Buttons.Find(b => b.Which == which)?.Handler?.Invoke(this, args);
            Dismiss();
        }
    }

    internal sealed class DialogButton
    {
        public int Which;
        public string Text;
        public EventHandler<DialogClickEventArgs> Handler;
    }

    public class AlertDialog : Dialog
    {
        protected internal AlertDialog(Context context) : base(context) { }
        public void SetMessage(string message) => MessageText = message;
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => AddButton(-1, text, handler);
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => AddButton(-2, text, handler);

        public class Builder : AlertBuilder<Builder, AlertDialog>
        {
            public Builder(Context context) : base(context, c => new AlertDialog(c)) { }
        }
    }

    /// <summary>The builder both AlertDialogs (android.app and appcompat) share.</summary>
    public abstract class AlertBuilder<TBuilder, TDialog> : Java.Lang.Object
        where TBuilder : AlertBuilder<TBuilder, TDialog> where TDialog : Dialog
    {
        readonly Func<Context, TDialog> _create;
        readonly List<DialogButton> _buttons = new List<DialogButton>();
        string _title, _message;
        bool _cancelable = true;
        IListAdapter _adapter;
        string[] _items;
        EventHandler<DialogClickEventArgs> _itemHandler;

        internal AlertBuilder(Context context, Func<Context, TDialog> create)
        {
            Context = context;
            _create = create;
        }

        public Context Context { get; }
        TBuilder This => (TBuilder)this;

        public TBuilder SetTitle(int titleId) => SetTitle(Context.GetString(titleId));
        public TBuilder SetTitle(string title) { _title = title; return This; }
        public TBuilder SetMessage(int messageId) => SetMessage(Context.GetString(messageId));
        public TBuilder SetMessage(string message) { _message = message; return This; }
        public TBuilder SetCancelable(bool cancelable) { _cancelable = cancelable; return This; }
        public TBuilder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(-1, Context.GetString(textId), handler);
        public TBuilder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-1, text, handler);
        public TBuilder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(-2, Context.GetString(textId), handler);
        public TBuilder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-2, text, handler);
        public TBuilder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(-3, Context.GetString(textId), handler);
        public TBuilder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-3, text, handler);
        public TBuilder SetAdapter(IListAdapter adapter, EventHandler<DialogClickEventArgs> handler) { _adapter = adapter; _itemHandler = handler; return This; }
        public TBuilder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { _items = items; _itemHandler = handler; return This; }

        TBuilder Button(int which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            _buttons.RemoveAll(b => b.Which == which);
            _buttons.Add(new DialogButton { Which = which, Text = text, Handler = handler });
            return This;
        }

        public TDialog Create()
        {
            var dialog = _create(Context);
            dialog.TitleText = _title;
            dialog.MessageText = _message;
            dialog.Cancelable = _cancelable;
            dialog.Buttons.AddRange(_buttons);
            dialog.Adapter = _adapter;
            dialog.Items = _items;
            dialog.ItemHandler = _itemHandler;
            return dialog;
        }

        public TDialog Show()
        {
            var dialog = Create();
            dialog.Show();
            return dialog;
        }
    }

    public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
        public bool Indeterminate { get; set; }
        public void SetProgressStyle(ProgressDialogStyle style) { }
    }
}
