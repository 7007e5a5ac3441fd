/*
 * Binds DebugUser entries to list rows. Each row shows the upper-cased first character of the
 * title in an icon view, beside the full title. DebugUsers builds the fixed list of four entries
 * that feeds the adapter.
 */
namespace Qualeria.DroidCommon.Adapters {
    using System.Collections.Generic;
    using Android.Content;
    using Android.Views;
    using Android.Widget;

    public class DebugUserAdapter : ArrayAdapter<DebugUser> {
        private readonly List<DebugUser> _users;
        private readonly LayoutInflater _inflater;

        /// <summary>
        /// GetView below inflates its own row layout, so rows drawn through GetView do not use the
        /// id passed to the base constructor.
        /// </summary>
        public DebugUserAdapter(Context context, List<DebugUser> users) : base(context, global::Android.Resource.Id.Text1, users) {
            // Keeps a reference to the same list so GetView can index it directly by position.
            _users = users;
            _inflater = LayoutInflater.FromContext(context);
        }

        public override View GetView(int position, View convertView, ViewGroup parent) {
            // Inflates a fresh row on every call and ignores convertView, so row views are never
            // reused.
            View newView = _inflater.Inflate(Resource.Layout.account_picker_list_item, parent, false);
            TextView icon = newView.FindViewById<TextView>(Resource.Id.account_icon);
            TextView text = newView.FindViewById<TextView>(Resource.Id.account_text);

            DebugUser user = _users[position];
            // Requires a non-null, non-empty Title; for a title of "abc" the icon shows "A".
            icon.Text = user.Title[0].ToString().ToUpper();
            text.Text = user.Title;

            return newView;
        }

        /// <summary>
        /// Builds a new list on each call, so a caller can change it without affecting later calls.
        /// </summary>
        public static List<DebugUser> DebugUsers() {
            var users = new List<DebugUser>();
            users.Add(new DebugUser {Title = "Kari (Clay)", Username = "kari", Password = "<password>"});
            users.Add(new DebugUser {Title = "Ola (Clay)", Username = "ola@company.example", Password = "<password>"});
            users.Add(new DebugUser {Title = "Kari (Prod)", Username = "kari20", Password = "<password>"});
            users.Add(new DebugUser {Title = "Per (Prod)", Username = "Per", Password = "<password>"});

            return users;
        }
    }

    /// <summary>
    /// Plain data holder; the adapter above reads only Title.
    /// </summary>
    public class DebugUser {
        public string Title { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
