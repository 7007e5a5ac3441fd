// Stand-in for Android.Views of Mono.Android: the view tree (View, ViewGroup, layout params), LayoutInflater over
// the app's layout XML, menus, touch events, the window manager and display, and ContextThemeWrapper.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message) { }
    }

    public sealed class CalledFromWrongThreadException : Java.Lang.RuntimeException
    {
        public CalledFromWrongThreadException() : base("Only the original thread that created a view hierarchy can touch its views.") { }
    }

    public class View : Java.Lang.Object
    {
        public const int NoId = -1;
        internal object Window;
        internal bool NeedsDraw;
        internal Bitmap Surface;
        internal ViewGroup ParentGroup;
        internal string LayoutGravity;
        ViewTreeObserver _observer;
        ViewStates _visibility;
        bool _enabled = true;
        Color? _background;

        public View(Context context) { Context = context; }

        public Context Context { get; }
        public int Id { get; set; } = NoId;
        public ViewStates Visibility { get => _visibility; set { CheckThread(); _visibility = value; } }
        public bool Enabled { get => _enabled; set { CheckThread(); _enabled = value; } }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int Left => 0;
        public int Top => 0;
        public int Right => Width;
        public int Bottom => Height;
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public float Alpha { get; set; } = 1f;
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public bool DrawingCacheEnabled { get; set; }
        public View RootView { get { var v = this; while (v.ParentGroup != null) v = v.ParentGroup; return v; } }
        public ViewTreeObserver ViewTreeObserver => RootView._observer ?? (RootView._observer = new ViewTreeObserver());
        internal ViewTreeObserver ObserverIfAny => _observer;

        /// <summary>Visible, with every parent visible, in a shown window.</summary>
        public bool IsShown
        {
            get
            {
                for (var v = this; v != null; v = v.ParentGroup)
                {
                    if (v._visibility != ViewStates.Visible) return false;
                    if (v.Window != null) return true;
                }
                return false;
            }
        }

        public event EventHandler Click;

        public virtual bool PerformClick()
        {
            if (Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            CheckThread();
            PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom;
        }

        public void Invalidate()
        {
            CheckThread();
            RootView.NeedsDraw = true;
        }
        public void SetBackgroundColor(Color color) { CheckThread(); _background = color; }

        /// <summary>The view drawn into a new bitmap of its size (what Android's drawing cache holds).</summary>
        public Bitmap DrawingCache
        {
            get
            {
                if (!DrawingCacheEnabled || Width <= 0 || Height <= 0) return null;
                var bitmap = Bitmap.CreateBitmap(Width, Height, Bitmap.Config.Argb8888);
                Draw(new Canvas(bitmap));
                return bitmap;
            }
        }

        public virtual void Draw(Canvas canvas)
        {
            if (_background != null) canvas.DrawColor(_background.Value);
            OnDraw(canvas);
        }

        protected internal virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        protected internal virtual void OnDraw(Canvas canvas) { }
        public virtual bool OnTouchEvent(MotionEvent e) => false;
        public virtual bool DispatchTouchEvent(MotionEvent e) => OnTouchEvent(e);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public View FindViewById(int id) => id == NoId ? null : FindViewTraversal(id);
        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        /// <summary>What the device shows of this view.</summary>
        internal virtual string DeviceText => null;

        /// <summary>Takes the attributes of its layout element (names without their namespace prefix).</summary>
        internal virtual void Inflated(IDictionary<string, string> a)
        {
            if (a.TryGetValue("id", out var id)) Id = ResourceTable.RefValue(id);
            if (a.TryGetValue("visibility", out var visibility))
                _visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if (a.TryGetValue("enabled", out var enabled)) _enabled = enabled != "false";
            a.TryGetValue("layout_gravity", out LayoutGravity);
            LayoutParameters = new ViewGroup.LayoutParams(Dimension(a, "layout_width"), Dimension(a, "layout_height"));
        }

        static int Dimension(IDictionary<string, string> a, string name)
        {
            if (!a.TryGetValue(name, out var v) || v == "wrap_content") return ViewGroup.LayoutParams.WrapContent;
            return v == "match_parent" || v == "fill_parent" ? ViewGroup.LayoutParams.MatchParent : ResourceTable.Dimension(v);
        }

        /// <summary>Sizes the view (and its children) and calls OnSizeChanged when its size changes.</summary>
        internal void Layout(int width, int height)
        {
            if (width != Width || height != Height)
            {
                int oldWidth = Width, oldHeight = Height;
                Width = width;
                Height = height;
                RootView.NeedsDraw = true;
                OnSizeChanged(width, height, oldWidth, oldHeight);
            }
            (this as ViewGroup)?.LayoutChildren();
        }

        /// <summary>Views in a shown window may be touched only on the UI thread, as on Android.</summary>
        internal void CheckThread()
        {
            var main = Looper.MainLooper;
            if (main != null && !main.IsCurrentThread && RootView.Window != null) throw new CalledFromWrongThreadException();
        }

        internal virtual bool ChildOnScreen(View child) => true;
        internal bool OnScreen => IsShown && (ParentGroup == null || ParentGroup.OnScreen && ParentGroup.ChildOnScreen(this));
    }

    public class ViewGroup : View
    {
        readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => _children.Count;
        internal IReadOnlyList<View> Children => _children;
        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public virtual void AddView(View child)
        {
            CheckThread();
            if (child.ParentGroup != null)
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.LayoutParameters = CheckParams(child.LayoutParameters);
            child.ParentGroup = this;
            _children.Add(child);
        }

        public void RemoveView(View child)
        {
            CheckThread();
            if (_children.Remove(child)) child.ParentGroup = null;
        }

        public void RemoveAllViews()
        {
            CheckThread();
            foreach (var child in _children) child.ParentGroup = null;
            _children.Clear();
        }

        internal virtual LayoutParams CheckParams(LayoutParams p) => p ?? new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        internal override View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            foreach (var child in _children)
            {
                var found = child.FindViewTraversal(id);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>A plain layout: each child takes its size in pixels, else the room inside this group.</summary>
        internal void LayoutChildren()
        {
            int Measure(int spec, int room) => spec >= 0 ? spec : Math.Max(0, room);
            foreach (var child in _children.ToList())
                child.Layout(Measure(child.LayoutParameters.Width, Width - PaddingLeft - PaddingRight),
                    Measure(child.LayoutParameters.Height, Height - PaddingTop - PaddingBottom));
        }

        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);
            foreach (var child in _children.Where(c => c.Visibility == ViewStates.Visible).ToList())
            {
                canvas.Save();
                canvas.Translate(child.Left + child.TranslationX, child.Top + child.TranslationY);
                child.Draw(canvas);
                canvas.Restore();
            }
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public int BottomMargin { get; set; }
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        LayoutInflater(Context context) { Context = context; }
        public Context Context { get; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);
        public static LayoutInflater FromContext(Context context) => From(context);
        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
        public View Inflate(int resource, ViewGroup root, bool attachToRoot) => ResourceTable.Inflate(Context, resource, root, attachToRoot);
    }

    public class ContextThemeWrapper : ContextWrapper
    {
        protected ContextThemeWrapper() { }

        public ContextThemeWrapper(Context baseContext, int themeResId) : base(baseContext)
        {
            if (ResourceTable.Name("style", themeResId) == null) throw ResourceTable.NotFound(themeResId);
        }
    }

    public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2, WithText = 4 }

    public interface IMenu
    {
        IMenuItem Add(string title);
        IMenuItem Add(Java.Lang.ICharSequence title);
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        IMenuItem SetIcon(int iconRes);
        void SetShowAsAction(ShowAsAction actionEnum);
    }

    internal sealed class MenuImpl : Java.Lang.Object, IMenu
    {
        internal readonly List<MenuItemImpl> Items = new List<MenuItemImpl>();
        internal MenuImpl(Context context) { }
        public IMenuItem Add(string title) => Add(0, title);
        public IMenuItem Add(Java.Lang.ICharSequence title) => Add(0, title?.ToString());

        internal MenuItemImpl Add(int id, string title)
        {
            var item = new MenuItemImpl(id, title);
            Items.Add(item);
            return item;
        }
    }

    internal sealed class MenuItemImpl : Java.Lang.Object, IMenuItem
    {
        internal MenuItemImpl(int id, string title) { ItemId = id; Title = title; }
        public int ItemId { get; }
        internal string Title { get; }
        internal int Icon;
        public Java.Lang.ICharSequence TitleFormatted => new Java.Lang.String(Title);

        public IMenuItem SetIcon(int iconRes)
        {
            if (ResourceTable.Name("drawable", iconRes) == null) throw ResourceTable.NotFound(iconRes);
            Icon = iconRes;
            return this;
        }

        public void SetShowAsAction(ShowAsAction actionEnum) { }
    }

    public class MenuInflater : Java.Lang.Object
    {
        internal MenuInflater(Context context) { }
        public void Inflate(int menuRes, IMenu menu) => ResourceTable.InflateMenu(menuRes, (MenuImpl)menu);
    }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

    public sealed class MotionEvent : Java.Lang.Object
    {
        readonly float _x, _y;
        MotionEvent(MotionEventActions action, float x, float y) { Action = action; _x = x; _y = y; }
        public MotionEventActions Action { get; }
        public float GetX() => _x;
        public float GetY() => _y;
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
            => new MotionEvent(action, x, y);
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        readonly List<IOnPreDrawListener> _preDraw = new List<IOnPreDrawListener>();
        public void AddOnPreDrawListener(IOnPreDrawListener listener) => _preDraw.Add(listener);
        public void RemoveOnPreDrawListener(IOnPreDrawListener listener) => _preDraw.Remove(listener);
        internal void DispatchOnPreDraw() { foreach (var listener in _preDraw.ToList()) listener.OnPreDraw(); }

        public interface IOnPreDrawListener
        {
            bool OnPreDraw();
        }
    }

    public enum SurfaceOrientation { Rotation0 = 0, Rotation90 = 1, Rotation180 = 2, Rotation270 = 3 }

    public interface IWindowManager : IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay => new Display();
    }

    public class Display : Java.Lang.Object
    {
        public SurfaceOrientation Rotation => AndroidDevice.Rotation;

        public void GetMetrics(DisplayMetrics outMetrics)
        {
            var m = AndroidDevice.Metrics();
            outMetrics.WidthPixels = m.WidthPixels;
            outMetrics.HeightPixels = m.HeightPixels;
            outMetrics.Density = m.Density;
        }
    }

    public class ScaleGestureDetector : Java.Lang.Object
    {
        public ScaleGestureDetector(Context context, IOnScaleGestureListener listener) { }
        public float FocusX { get; internal set; }
        public float FocusY { get; internal set; }
        public float ScaleFactor { get; internal set; } = 1f;

        public interface IOnScaleGestureListener
        {
            bool OnScale(ScaleGestureDetector detector);
            bool OnScaleBegin(ScaleGestureDetector detector);
            void OnScaleEnd(ScaleGestureDetector detector);
        }

        public class SimpleOnScaleGestureListener : Java.Lang.Object, IOnScaleGestureListener
        {
            public virtual bool OnScale(ScaleGestureDetector detector) => false;
            public virtual bool OnScaleBegin(ScaleGestureDetector detector) => true;
            public virtual void OnScaleEnd(ScaleGestureDetector detector) { }
        }
    }
}

namespace Android.Views.Animations
{
    public abstract class Animation : Java.Lang.Object { }
}
