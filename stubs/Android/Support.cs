// Stand-in for the Android support libraries (Xamarin.Android.Support.*): support fragments, FragmentActivity,
// NotificationCompat, ContextCompat, FileProvider, DrawerLayout, AppCompatActivity and its dialogs, Toolbar,
// RecyclerView, NavigationView and Snackbar.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        internal int ContainerId;
        internal bool Started, Resumed;
        bool _hasOptionsMenu;

        public FragmentActivity Activity { get; internal set; }
        public View View { get; internal set; }
        public string Tag { get; internal set; }
        public Resources Resources => (Activity ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to Activity")).Resources;
        public bool HasOptionsMenu { get => _hasOptionsMenu; set { _hasOptionsMenu = value; Activity?.InvalidateOptionsMenu(); } }
        public string GetString(int resId) => Resources.GetString(resId);
        public void StartActivity(Intent intent) => Activity.StartActivity(intent);

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
    }

    /// <summary>Adds, replaces and removes fragments and takes them through their activity's lifecycle.</summary>
    public class FragmentManager : Java.Lang.Object
    {
        internal readonly List<Fragment> Added = new List<Fragment>();
        internal FragmentManager(FragmentActivity activity) { Activity = activity; }
        internal FragmentActivity Activity { get; }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public IList<Fragment> Fragments => Added.ToList();

        internal void Add(int containerId, Fragment fragment, string tag)
        {
            var container = Activity.FindViewById<ViewGroup>(containerId)
                ?? throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + containerId.ToString("x") + " (" + ResourceTable.Name("id", containerId) + ") for fragment " + fragment);
            fragment.Activity = Activity;
            fragment.ContainerId = containerId;
            fragment.Tag = tag;
            Added.Add(fragment);
            fragment.OnCreate(null);
            fragment.View = fragment.OnCreateView(LayoutInflater.From(Activity), container, null);
            if (fragment.View != null) container.AddView(fragment.View);
            if (Activity.State == ActivityState.Started || Activity.State == ActivityState.Resumed || Activity.State == ActivityState.Paused) Start(fragment);
            if (Activity.State == ActivityState.Resumed) Resume(fragment);
            Activity.InvalidateOptionsMenu();
        }

        internal void Remove(Fragment fragment)
        {
            Pause(fragment);
            Stop(fragment);
            fragment.OnDestroyView();
            (fragment.View?.ParentGroup)?.RemoveView(fragment.View);
            fragment.OnDestroy();
            Added.Remove(fragment);
            fragment.Activity = null;
            Activity.InvalidateOptionsMenu();
        }

        internal static void Start(Fragment f) { if (f.Started) return; f.Started = true; f.OnStart(); }
        internal static void Resume(Fragment f) { if (f.Resumed) return; f.Resumed = true; f.OnResume(); }
        internal static void Pause(Fragment f) { if (!f.Resumed) return; f.Resumed = false; f.OnPause(); }
        internal static void Stop(Fragment f) { if (!f.Started) return; f.Started = false; f.OnStop(); }
        internal void Each(Action<Fragment> action) { foreach (var f in Added.ToList()) action(f); }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager _manager;
        readonly List<Action> _ops = new List<Action>();
        internal FragmentTransaction(FragmentManager manager) { _manager = manager; }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            _ops.Add(() => _manager.Add(containerViewId, fragment, tag));
            return this;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            _ops.Add(() =>
            {
                foreach (var old in _manager.Added.Where(f => f.ContainerId == containerViewId).ToList()) _manager.Remove(old);
                _manager.Add(containerViewId, fragment, tag);
            });
            return this;
        }

        /// <summary>Runs the transaction on the UI thread after the current work, as Android does.</summary>
        public int Commit()
        {
            var ops = _ops.ToArray();
            Looper.MainLooper.Post(() => { foreach (var op in ops) op(); });
            return 0;
        }

        public int CommitAllowingStateLoss() => Commit();
    }

    public static class ActivityCompat
    {
        /// <summary>Asks the user (the device's permission prompt) for what is not granted yet; the answer comes to OnRequestPermissionsResult.</summary>
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode)
            => AndroidDevice.RequestPermissions(activity, permissions, requestCode);
    }

    public class FragmentActivity : Android.App.Activity
    {
        public FragmentActivity() { SupportFragmentManager = new FragmentManager(this); }
        public FragmentManager SupportFragmentManager { get; }

        protected internal override void OnStart() { base.OnStart(); SupportFragmentManager.Each(Android.Support.V4.App.FragmentManager.Start); }
        protected internal override void OnResume() { base.OnResume(); SupportFragmentManager.Each(Android.Support.V4.App.FragmentManager.Resume); }
        protected internal override void OnPause() { SupportFragmentManager.Each(Android.Support.V4.App.FragmentManager.Pause); base.OnPause(); }
        protected internal override void OnStop() { SupportFragmentManager.Each(Android.Support.V4.App.FragmentManager.Stop); base.OnStop(); }
        protected internal override void OnDestroy() { SupportFragmentManager.Each(f => { f.OnDestroyView(); f.OnDestroy(); }); base.OnDestroy(); }

        protected internal override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            SupportFragmentManager.Each(f => f.OnSaveInstanceState(new Bundle()));
        }

        internal override void AddFragmentMenus(IMenu menu)
            => SupportFragmentManager.Each(f => { if (f.HasOptionsMenu) f.OnCreateOptionsMenu(menu, MenuInflater); });

        internal override bool FragmentsSelect(IMenuItem item)
            => SupportFragmentManager.Added.Where(f => f.HasOptionsMenu).ToList().Any(f => f.OnOptionsItemSelected(item));
    }

    public static class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            readonly Notification _n = new Notification();
            public Builder(Context context) { }
            public Builder SetContentTitle(string title) { _n.ContentTitle = title; return this; }
            public Builder SetContentText(string text) { _n.ContentText = text; return this; }
            public Builder SetSmallIcon(int icon) { _n.SmallIcon = icon; return this; }
            public Builder SetAutoCancel(bool autoCancel) { _n.AutoCancel = autoCancel; return this; }
            public Builder SetContentIntent(PendingIntent intent) { _n.ContentIntent = intent; return this; }
            public Builder SetStyle(Style style) { style.Apply(_n); return this; }

            public Builder SetProgress(int max, int progress, bool indeterminate)
            {
                _n.HasProgress = true;
                _n.ProgressMax = max;
                _n.Progress = progress;
                _n.ProgressIndeterminate = indeterminate;
                return this;
            }

            public Notification Build() => _n.Copy();
        }

        public abstract class Style : Java.Lang.Object
        {
            internal abstract void Apply(Notification n);
        }

        public class BigTextStyle : Style
        {
            string _text;
            public BigTextStyle BigText(string text) { _text = text; return this; }
            internal override void Apply(Notification n) => n.BigText = _text;
        }

        public class InboxStyle : Style
        {
            string _title;
            readonly List<string> _lines = new List<string>();
            public InboxStyle SetBigContentTitle(string title) { _title = title; return this; }
            public InboxStyle AddLine(string line) { _lines.Add(line); return this; }
            internal override void Apply(Notification n) { n.BigContentTitle = _title; n.Lines = _lines.ToArray(); }
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => ResourceTable.Color(id);
        public static Drawable GetDrawable(Context context, int id) => ResourceTable.Drawable(context, id);
        public static Permission CheckSelfPermission(Context context, string permission)
            => AndroidDevice.IsGranted(permission) ? Permission.Granted : Permission.Denied;
    }

    public static class FileProvider
    {
        /// <summary>A content: URI for the file, which the device's ContentResolver reads back.</summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
            => Android.Net.Uri.Parse("content://" + authority + "/root" + file.AbsolutePath);
    }
}

namespace Android.Support.V4.Widget
{
    public static class GravityCompat
    {
        public const int Start = 8388611;
        public const int End = 8388613;
    }

    /// <summary>Drawer views are the children with layout_gravity start (or left); they are on screen only while open.</summary>
    public class DrawerLayout : ViewGroup
    {
        readonly List<IDrawerListener> _listeners = new List<IDrawerListener>();
        View _open;

        public DrawerLayout(Context context) : base(context) { }

        public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;
        public event EventHandler<DrawerClosedEventArgs> DrawerClosed;

        public void AddDrawerListener(IDrawerListener listener) => _listeners.Add(listener);
        public bool IsDrawerOpen(int gravity) => _open != null && _open == Drawer(gravity);

        public void OpenDrawer(int gravity)
        {
            var drawer = Drawer(gravity) ?? throw new Java.Lang.IllegalArgumentException("No drawer view found with gravity " + gravity);
            if (_open == drawer) return;
            _open = drawer;
            foreach (var l in _listeners.ToList()) l.OnDrawerOpened(drawer);
            DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs(drawer));
        }

        public void CloseDrawer(int gravity)
        {
            var drawer = Drawer(gravity);
            if (drawer == null || _open != drawer) return;
            _open = null;
            foreach (var l in _listeners.ToList()) l.OnDrawerClosed(drawer);
            DrawerClosed?.Invoke(this, new DrawerClosedEventArgs(drawer));
        }

        View Drawer(int gravity)
            => Children.FirstOrDefault(c => gravity == GravityCompat.End ? c.LayoutGravity == "end" || c.LayoutGravity == "right" : c.LayoutGravity == "start" || c.LayoutGravity == "left");

        internal override bool ChildOnScreen(View child) => child.LayoutGravity == null || child == _open;

        public interface IDrawerListener
        {
            void OnDrawerClosed(View drawerView);
            void OnDrawerOpened(View drawerView);
            void OnDrawerSlide(View drawerView, float slideOffset);
            void OnDrawerStateChanged(int newState);
        }

        public class DrawerOpenedEventArgs : EventArgs
        {
            public DrawerOpenedEventArgs(View drawerView) { DrawerView = drawerView; }
            public View DrawerView { get; }
        }

        public class DrawerClosedEventArgs : EventArgs
        {
            public DrawerClosedEventArgs(View drawerView) { DrawerView = drawerView; }
            public View DrawerView { get; }
        }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : V4.App.FragmentActivity
    {
        internal V7.Widget.Toolbar SupportToolbar { get; private set; }

        public void SetSupportActionBar(V7.Widget.Toolbar toolbar)
        {
            SupportToolbar = toolbar;
            if (toolbar != null) toolbar.Title = Title;
        }
    }

    public class AppCompatDialog : Dialog
    {
        public AppCompatDialog(Context context) : base(context) { }
    }

    public class AlertDialog : AppCompatDialog
    {
        protected internal AlertDialog(Context context) : base(context) { }
        public void SetMessage(string message) => MessageText = message;

        public class Builder : AlertBuilder<Builder, AlertDialog>
        {
            public Builder(Context context) : base(context, c => new AlertDialog(c)) { }
        }
    }

    /// <summary>Opens and closes the drawer from the toolbar's navigation button (or the options item Home).</summary>
    public class ActionBarDrawerToggle : Java.Lang.Object, V4.Widget.DrawerLayout.IDrawerListener
    {
        readonly V4.Widget.DrawerLayout _drawerLayout;

        public ActionBarDrawerToggle(Android.App.Activity activity, V4.Widget.DrawerLayout drawerLayout, V7.Widget.Toolbar toolbar,
            int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            activity.GetString(openDrawerContentDescRes);
            activity.GetString(closeDrawerContentDescRes);
            _drawerLayout = drawerLayout;
            if (toolbar != null) toolbar.NavigationClick = Toggle;
        }

        void Toggle()
        {
            if (_drawerLayout.IsDrawerOpen(V4.Widget.GravityCompat.Start)) _drawerLayout.CloseDrawer(V4.Widget.GravityCompat.Start);
            else _drawerLayout.OpenDrawer(V4.Widget.GravityCompat.Start);
        }

        public void SyncState() { }
        public void OnConfigurationChanged(Configuration newConfig) { }

        public bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item?.ItemId != Android.Resource.Id.Home) return false;
            Toggle();
            return true;
        }

        public void OnDrawerClosed(View drawerView) { }
        public void OnDrawerOpened(View drawerView) { }
        public void OnDrawerSlide(View drawerView, float slideOffset) { }
        public void OnDrawerStateChanged(int newState) { }
    }
}

namespace Android.Support.V7.Widget
{
    /// <summary>A tap on the toolbar is a tap on its navigation button.</summary>
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public string Title { get; set; }
        internal Action NavigationClick;
        internal override string DeviceText => Title;

        public override bool PerformClick()
        {
            if (NavigationClick == null) return base.PerformClick();
            NavigationClick();
            return true;
        }
    }

    public class AppCompatDrawableManager : Java.Lang.Object
    {
        public static AppCompatDrawableManager Get() => new AppCompatDrawableManager();
        public Drawable GetDrawable(Context context, int resId) => ResourceTable.Drawable(context, resId);
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context) { }
    }

    /// <summary>Lays out a row for every adapter item once it has an adapter and a layout manager.</summary>
    public class RecyclerView : ViewGroup
    {
        Adapter _adapter;
        LayoutManager _layout;
        readonly List<ItemDecoration> _decorations = new List<ItemDecoration>();

        public RecyclerView(Context context) : base(context) { }

        public void AddItemDecoration(ItemDecoration decor) { _decorations.Add(decor); Invalidate(); }

        /// <summary>The rows, then each item decoration over them.</summary>
        public override void Draw(Android.Graphics.Canvas canvas)
        {
            base.Draw(canvas);
            foreach (var decoration in _decorations) decoration.OnDrawOver(canvas, this, new State());
        }

        public void SetAdapter(Adapter adapter)
        {
            if (_adapter != null) _adapter.Owner = null;
            _adapter = adapter;
            if (adapter != null) adapter.Owner = this;
            Populate();
        }

        public void SetLayoutManager(LayoutManager layout)
        {
            _layout = layout;
            Populate();
        }

        internal void Populate()
        {
            RemoveAllViews();
            if (_adapter == null || _layout == null) return;
            for (var i = 0; i < _adapter.ItemCount; i++)
            {
                var holder = _adapter.OnCreateViewHolder(this, _adapter.GetItemViewType(i));
                holder.AdapterPosition = i;
                _adapter.OnBindViewHolder(holder, i);
                AddView(holder.ItemView);
            }
        }

        internal override ViewGroup.LayoutParams CheckParams(ViewGroup.LayoutParams p)
            => p as LayoutParams ?? new LayoutParams(p?.Width ?? ViewGroup.LayoutParams.MatchParent, p?.Height ?? ViewGroup.LayoutParams.WrapContent);

        public abstract class Adapter : Java.Lang.Object
        {
            internal RecyclerView Owner;
            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual int GetItemViewType(int position) => 0;
            public void NotifyDataSetChanged() => Owner?.Populate();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView; }
            public View ItemView { get; }
            public int AdapterPosition { get; internal set; } = -1;
        }

        public abstract class LayoutManager : Java.Lang.Object { }
        public class State : Java.Lang.Object { }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void OnDrawOver(Android.Graphics.Canvas c, RecyclerView parent, State state) { }
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }
}

namespace Android.Support.Design.Widget
{
    /// <summary>The drawer's header (app:headerLayout) and menu (app:menu); a tap on a menu item raises NavigationItemSelected.</summary>
    public class NavigationView : FrameLayout
    {
        readonly List<View> _headers = new List<View>();
        readonly MenuImpl _menu;

        public NavigationView(Context context) : base(context) { _menu = new MenuImpl(context); }

        public IMenu Menu => _menu;
        internal IReadOnlyList<MenuItemImpl> Items => _menu.Items;
        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;
        public View GetHeaderView(int index) => _headers[index];
        public void InflateMenu(int resId) => ResourceTable.InflateMenu(resId, _menu);

        public View InflateHeaderView(int res)
        {
            var header = LayoutInflater.From(Context).Inflate(res, this, false);
            _headers.Add(header);
            AddView(header);
            return header;
        }

        internal void Select(IMenuItem item) => NavigationItemSelected?.Invoke(this, new NavigationItemSelectedEventArgs(false, item));

        internal override void Inflated(IDictionary<string, string> a)
        {
            base.Inflated(a);
            if (a.TryGetValue("headerLayout", out var header)) InflateHeaderView(ResourceTable.RefValue(header));
            if (a.TryGetValue("menu", out var menu)) InflateMenu(ResourceTable.RefValue(menu));
        }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem) { Handled = handled; MenuItem = menuItem; }
            public bool Handled { get; set; }
            public IMenuItem MenuItem { get; }
        }
    }

    public sealed class Snackbar : Java.Lang.Object
    {
        public const int LengthLong = 0;
        readonly string _text;
        Snackbar(string text) { _text = text; }

        public static Snackbar Make(View view, string text, int duration)
            => view == null ? throw new Java.Lang.IllegalArgumentException("No suitable parent found from the given view. Please provide a valid view.") : new Snackbar(text);

        public void Show() => AndroidDevice.Record(AndroidDevice.SnackbarList, _text, "snackbar: " + _text);
    }
}
