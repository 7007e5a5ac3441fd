/*
 * Shows a JavaList of Java objects as text rows and filters them by a case-insensitive substring
 * match against each item's ToString. The views read _objects. The nested ArrayFilter copies the
 * full list into _originalValues on its first run, then builds a filtered copy in
 * PerformFiltering. PublishResults swaps that copy into _objects and notifies observers. Rows
 * reuse convertView when given; otherwise they are inflated from a layout resource. The text goes
 * either into the root view or into a child found by _fieldId. Drop-down rows use a separate
 * resource that defaults to the main one.
 */
using System;
using System.Linq;
using Java.Lang;
using Object = Java.Lang.Object;
using CharSequence = Java.Lang.ICharSequence;
using String = System.String;
using Math = System.Math;

namespace Qualeria.DroidCommon.Adapters {
    using Android.Content;
    using Android.Runtime;
    using Android.Widget;

    /// <summary>
    /// This is a modified copy of Xamarin's ArrayAdapter (http://developer.android.com/reference/android/widget/ArrayAdapter.html) to support sorting on spaces.
    /// (example filter "yva fa" will show "Tenjar Havyva Farvatn Silam kirkjugarður, Føroyar"). 
    /// </summary>
    public class FilterWithSpaceAdapter<T> : BaseAdapter, IFilterable where T : Object {
        /// <summary>
        /// The list currently shown; after each filter run it is replaced by the result list.
        /// </summary>
        private JavaList<T> _objects;
        private int _resource;
        private int _dropDownResource;
        private int _fieldId;
        private Context _context;

        /// <summary>
        /// Copy of _objects taken on the first PerformFiltering call; every later filter starts
        /// from this copy instead of the previous result.
        /// </summary>
        private JavaList<T> _originalValues;
        /// <summary>
        /// Created on the first GetFilter call and reused afterwards.
        /// </summary>
        private ArrayFilter _filter;
        private Android.Views.LayoutInflater _inflater;

        /// <summary>
        /// Filter that reads and writes the owning adapter's private lists directly.
        /// </summary>
        private class ArrayFilter : Filter {
            private readonly FilterWithSpaceAdapter<T> _adapter;

            public ArrayFilter(FilterWithSpaceAdapter<T> adapter) {
                _adapter = adapter;
            }

            protected override FilterResults PerformFiltering(CharSequence prefix) {
                var results = new FilterResults();

                // Taking the snapshot only once means a narrower filter still searches all items,
                // not just the items the last filter left.
                if (_adapter._originalValues == null) {
                    _adapter._originalValues = new JavaList<T>(_adapter._objects);
                }

                // A null or empty constraint restores a fresh copy of every original item.
                if (prefix == null || prefix.Length() == 0) {
                    var list = new JavaList<T>(_adapter._originalValues);
                    results.Values = list;
                    results.Count = list.Count();
                } else {
                    // Lower-cases the whole constraint, spaces included, so matching ignores case
                    // while spaces are compared literally.
                    String prefixString = prefix.ToString().ToLower();

                    JavaList<T> values = new JavaList<T>(_adapter._originalValues);
                    int count = values.Count();

                    JavaList<T> newValues = new JavaList<T>();
                    // Walks items in source order and adds each at most once, so results keep
                    // source order. For example, "fa" keeps both "farvatn" and "havyva farvatn" in
                    // their original order, although only the first starts with "fa".
                    for (int i = 0; i < count; i++) {
                        var value = values[i];
                        // Matches against ToString, the same text the row views display.
                        string valueText = value.ToString().ToLower();

                        // First compare on the start of the text
                        if (valueText.StartsWith(prefixString)) {
                            newValues.Add(value);
                            // Skips the Contains check below, which would otherwise add the same
                            // item a second time.
                            continue;
                        }

                        // This is the most fuzzy, eg "yva fa" -> Tenjar Havyva Farvatn Silam kirkjugarður, Føroyar"
                        if (valueText.Contains(prefixString)) {
                            newValues.Add(value);
                        }
                    }

                    results.Values = newValues;
                    results.Count = newValues.Count();
                }

                return results;
            }

            /// <summary>
            /// An empty result calls NotifyDataSetInvalidated instead of NotifyDataSetChanged;
            /// either way the shown list becomes the filtered copy.
            /// </summary>
            protected override void PublishResults(CharSequence constraint, FilterResults results) {
                _adapter._objects = (JavaList<T>)results.Values;
                if (results.Count > 0) {
                    _adapter.NotifyDataSetChanged();
                } else {
                    _adapter.NotifyDataSetInvalidated();
                }
            }
        }

        /// <summary>
        /// Returns the context associated with this array adapter. The context is used
        /// to create views from the resource passed to the constructor.
        /// </summary>
        /// <see cref="Android.Widget.ArrayAdapter{T}"/>
        /// <returns>The Context associated with this adapter.</returns>
        public Context GetContext() {
            return _context;
        }

        /**
         * Returns the position of the specified item in the array.
         *
         * @param item The item to retrieve the position of.
         *
         * @return The position of the specified item.
         */
        public int GetPosition(T item) {
            // Searches the currently filtered list, so the position is relative to what is
            // displayed, and it is -1 if the item was filtered out.
            return _objects.IndexOf(item);
        }

        /// <summary>
        /// The id is just the row position, so ids shift whenever filtering changes the list.
        /// </summary>
        public override long GetItemId(int position) {
            return position;
        }

        /**
         * {@inheritDoc}
         */
        public override Android.Views.View GetView(int position, Android.Views.View convertView,
            Android.Views.ViewGroup parent) {
            return CreateViewFromResource(position, convertView, parent, _resource);
        }

        private Android.Views.View CreateViewFromResource(int position, Android.Views.View convertView,
            Android.Views.ViewGroup parent, int resource) {
            TextView text;

            // Inflates without attaching to parent; the RecyclerView-style parent attaches the
            // returned view itself.
            Android.Views.View view = convertView ?? _inflater.Inflate(resource, parent, false);

            try {
                // A _fieldId of 0 means the root view of the layout is itself the TextView.
                if (_fieldId == 0) {
                    //  If no custom field is assigned, assume the whole resource is a TextView
                    text = (TextView)view;
                } else {
                    //  Otherwise, find the TextView field within the layout
                    text = view.FindViewById<TextView>(_fieldId);
                }
            } catch (ClassCastException e) {
                throw new IllegalStateException(
                    "ArrayAdapter requires the resource ID to be a TextView", e);
            }

            // Row text is the item's ToString, the same text the filter compares against.
            Java.Lang.Object item = GetItem(position);
            text.Text = item.ToString();

            return view;
        }

        /// <summary>
        /// Affects only GetDropDownView; the main row resource keeps its value.
        /// </summary>
        public void SetDropDownViewResource(int resource) {
            _dropDownResource = resource;
        }

        public override Android.Views.View GetDropDownView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent) {
            return CreateViewFromResource(position, convertView, parent, _dropDownResource);
        }

        public Filter GetFilter() {
            // Creates the filter once and returns that same instance on every later call.
            return _filter ?? (_filter = new ArrayFilter(this));
        }

        /// <summary>
        /// Here textViewResourceId is used as the layout resource with a field id of 0, so that
        /// layout's root must be the TextView; the list starts empty.
        /// </summary>
        public FilterWithSpaceAdapter(Context context, int textViewResourceId)
            : this(context, textViewResourceId, 0, new JavaList<T>()) {
        }

        /// <summary>
        /// Starts with an empty list; resource is the layout and textViewResourceId the TextView
        /// inside it.
        /// </summary>
        public FilterWithSpaceAdapter(Context context, int resource, int textViewResourceId)
            : this(context, resource, textViewResourceId, new JavaList<T>()) {
        }

        /// <summary>
        /// Copies the array into a new JavaList.
        /// </summary>
        public FilterWithSpaceAdapter(Context context, int textViewResourceId, T[] objects)
            : this(context, textViewResourceId, 0, new JavaList<T>(objects)) {
        }

        public FilterWithSpaceAdapter(Context context, int resource, int textViewResourceId, T[] objects)
            : this(context, resource, textViewResourceId, new JavaList<T>(objects)) {
        }

        /// <summary>
        /// Uses the given JavaList directly; after the first filter run, _objects points to new
        /// lists instead of this one.
        /// </summary>
        public FilterWithSpaceAdapter(Context context, int textViewResourceId, JavaList<T> objects)
            : this(context, textViewResourceId, 0, objects) {
        }

        /// <summary>
        /// Every other constructor ends here.
        /// </summary>
        public FilterWithSpaceAdapter(Context context, int resource, int textViewResourceId, JavaList<T> objects) {
            Init(context, resource, textViewResourceId, objects);
        }

        private void Init(Context context, int resource, int textViewResourceId, JavaList<T> objects) {
            this._context = context;
            _inflater = (Android.Views.LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            // Drop-down rows use the same layout until SetDropDownViewResource changes it.
            this._resource = this._dropDownResource = resource;
            this._objects = objects;
            _fieldId = textViewResourceId;
        }


        /// <summary>
        /// Counts the currently shown list, so the count shrinks after filtering.
        /// </summary>
        public override int Count => global::System.Linq.Enumerable.Count(_objects);

        public Android.Widget.Filter Filter => GetFilter();
        public override Object GetItem(int position) {
            // Indexes the filtered list, matching the positions the views use.
            return _objects[position];
        }
    }
}
