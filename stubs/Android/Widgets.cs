// Stand-in for Android.Widget of Mono.Android: text views, buttons, check boxes, images, progress and seek bars,
// the plain layouts and the list adapters.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget
{
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int w, int h) : base(w, h) { }
        }
    }

    public class TextView : View
    {
        string _text = "";
        public TextView(Context context) : base(context) { }
        public string Text { get => _text; set { CheckThread(); _text = value ?? ""; } }
        public string Hint { get; set; }
        public Color? TextColor { get; private set; }
        public void SetTextColor(Color color) { CheckThread(); TextColor = color; }
        internal override string DeviceText => _text.Length > 0 || Hint == null ? _text : "(" + Hint + ")";

        internal override void Inflated(IDictionary<string, string> a)
        {
            base.Inflated(a);
            if (a.TryGetValue("text", out var text)) _text = ResourceTable.Text(text);
            if (a.TryGetValue("hint", out var hint)) Hint = ResourceTable.Text(hint);
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public abstract class CompoundButton : Button
    {
        bool _checked;
        protected CompoundButton(Context context) : base(context) { }
        public bool Checked { get => _checked; set { CheckThread(); _checked = value; } }
        internal override string DeviceText => (_checked ? "[x] " : "[ ] ") + base.DeviceText;

        public override bool PerformClick()
        {
            Checked = !Checked;
            base.PerformClick();
            return true;
        }

        internal override void Inflated(IDictionary<string, string> a)
        {
            base.Inflated(a);
            _checked = a.TryGetValue("checked", out var c) && c == "true";
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        Drawable _drawable;
        public ImageView(Context context) : base(context) { }
        public Drawable Drawable => _drawable;
        public void SetImageResource(int resId) => SetImageDrawable(ResourceTable.Drawable(Context, resId));
        public void SetImageBitmap(Bitmap bm) => SetImageDrawable(new BitmapDrawable(Context.Resources, bm));
        public void SetImageDrawable(Drawable drawable) { CheckThread(); _drawable = drawable; }
        internal override string DeviceText => _drawable?.ToString();

        /// <summary>fitCenter: the picture scaled to fit the view, centred.</summary>
        public Matrix ImageMatrix
        {
            get
            {
                var matrix = new Matrix();
                int w = _drawable?.IntrinsicWidth ?? -1, h = _drawable?.IntrinsicHeight ?? -1;
                if (w <= 0 || h <= 0 || Width <= 0 || Height <= 0) return matrix;
                var scale = Math.Min((float)Width / w, (float)Height / h);
                matrix.PostScale(scale, scale);
                matrix.PostTranslate((Width - w * scale) / 2, (Height - h * scale) / 2);
                return matrix;
            }
        }

        protected internal override void OnDraw(Canvas canvas)
        {
            if (_drawable == null) return;
            int w = _drawable.IntrinsicWidth, h = _drawable.IntrinsicHeight;
            canvas.Save();
            if (w > 0 && h > 0) canvas.Concat(ImageMatrix);
            _drawable.SetBounds(0, 0, w > 0 ? w : Width, h > 0 ? h : Height);
            _drawable.Draw(canvas);
            canvas.Restore();
        }

        internal override void Inflated(IDictionary<string, string> a)
        {
            base.Inflated(a);
            if (a.TryGetValue("src", out var src)) SetImageResource(ResourceTable.RefValue(src));
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
    }

    public class ProgressBar : View
    {
        int _max = 100, _progress;
        public ProgressBar(Context context) : base(context) { }
        public Drawable ProgressDrawable { get; set; } = new Drawable();
        public int Max { get => _max; set { _max = Math.Max(0, value); if (_progress > _max) SetProgress(_max, false); } }
        public int Progress { get => _progress; set => SetProgress(value, false); }

        internal void SetProgress(int progress, bool fromUser)
        {
            CheckThread();
            progress = Math.Max(0, Math.Min(_max, progress));
            if (progress == _progress) return;
            _progress = progress;
            OnProgressChanged(fromUser);
        }

        internal virtual void OnProgressChanged(bool fromUser) { }
    }

    public class SeekBar : ProgressBar
    {
        IOnSeekBarChangeListener _listener;
        public SeekBar(Context context) : base(context) { }
        public Drawable Thumb { get; set; } = new Drawable();
        public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener l) => _listener = l;
        internal override void OnProgressChanged(bool fromUser) => _listener?.OnProgressChanged(this, Progress, fromUser);
        internal override string DeviceText => Progress + "/" + Max;

        /// <summary>A drag by the user to the given progress.</summary>
        internal void Drag(int progress)
        {
            _listener?.OnStartTrackingTouch(this);
            SetProgress(progress, true);
            _listener?.OnStopTrackingTouch(this);
        }

        public interface IOnSeekBarChangeListener
        {
            void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser);
            void OnStartTrackingTouch(SeekBar seekBar);
            void OnStopTrackingTouch(SeekBar seekBar);
        }
    }

    public interface IListAdapter
    {
        int Count { get; }
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
        public virtual void NotifyDataSetChanged() { }
        public virtual void NotifyDataSetInvalidated() { }
    }

    public class ArrayAdapter<T> : BaseAdapter
    {
        readonly int _resource, _fieldId;
        readonly IList<T> _objects;

        public ArrayAdapter(Context context, int resource, IList<T> objects) : this(context, resource, 0, objects) { }

        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects)
        {
            Context = context;
            _resource = resource;
            _fieldId = textViewResourceId;
            _objects = objects;
        }

        public Context Context { get; }
        public override int Count => _objects.Count;
        public override Java.Lang.Object GetItem(int position) => _objects[position] as Java.Lang.Object;
        public override long GetItemId(int position) => position;

        /// <summary>The row inflated from the layout, its text field set to the item's ToString.</summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(Context).Inflate(_resource, parent, false);
            var text = _fieldId == 0 ? (TextView)view : view.FindViewById<TextView>(_fieldId);
            text.Text = _objects[position]?.ToString();
            return view;
        }
    }

    public interface IFilterable
    {
        Filter Filter { get; }
    }

    public abstract class Filter : Java.Lang.Object
    {
        protected abstract FilterResults PerformFiltering(Java.Lang.ICharSequence constraint);
        protected abstract void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results);

        /// <summary>Filters on a worker thread, then publishes the results on the UI thread (Android's filter()).</summary>
        public void InvokeFilter(Java.Lang.ICharSequence constraint)
        {
            var work = System.Threading.Tasks.Task.Run(() => PerformFiltering(constraint));
            OS.Looper.MainLooper.PostWhenDone(work, () => PublishResults(constraint, work.Result));
        }

        public void InvokeFilter(string constraint) => InvokeFilter(constraint == null ? null : new Java.Lang.String(constraint));

        public class FilterResults : Java.Lang.Object
        {
            public Java.Lang.Object Values;
            public int Count;
        }
    }
}
