/*
 * Base RecyclerView adapter over a List<T> with a single row layout. It inflates rows and lets a
 * supplied initializer build the holder. Row taps are routed to the public OnClick delegate with
 * the tapped position. Subclasses provide the binding.
 */
namespace Qualeria.DroidCommon.Adapters {
    using System;
    using System.Collections.Generic;
    using Android.Support.V7.Widget;
    using Android.Views;

    public abstract class RecyclerViewAdapter<T> : RecyclerView.Adapter {
        /// <summary>
        /// A public delegate field, not an event, so assigning it replaces any earlier handler.
        /// </summary>
        public EventHandler<int> OnClick;

        protected List<T> Items { get; set; }
        private readonly int _layout;
        private readonly Func<View, Action<int>, HolderBase> _viewHolderInitializer;

        protected RecyclerViewAdapter(List<T> items, int layout, Func<View, Action<int>, HolderBase> viewHolderInitializer) {
            Items = items;
            _layout = layout;
            _viewHolderInitializer = viewHolderInitializer;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) {
            View itemView = LayoutInflater.From(parent.Context).Inflate(_layout, parent, false);
            // FireEvent is handed to the holder as its click callback, which links HolderBase taps
            // to OnClick.
            return _viewHolderInitializer(itemView, FireEvent);
        }

        public override int ItemCount => Items.Count;

        private void FireEvent(int position) {
            OnClick?.Invoke(this, position);
        }
    }

    public abstract class HolderBase : RecyclerView.ViewHolder {
        protected HolderBase(View itemView, Action<int> action) : base(itemView) {
            // Reads AdapterPosition at tap time rather than at creation, so a recycled holder
            // reports its current position.
            itemView.Click += (s, e) => action(AdapterPosition);
        }
    }
}
