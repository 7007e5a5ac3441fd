/*
 * Shows notification messages in a RecyclerView using the message_box_row layout. Each row binds
 * the message text and the short date of its timestamp. Row views come from the base class through
 * the supplied initializer. Binding casts the holder to NotificationMessageHolder, so the
 * initializer must create that type.
 */
namespace Qualeria.DroidCommon.Adapters {
    using System.Collections.Generic;
    using Android.Support.V7.Widget;
    using global::System;
    using Qualeria.MobileBackend.Utils.Messages;

    public class MessageBoxAdapter : RecyclerViewAdapter<NotificationMessageBase> {
        public MessageBoxAdapter(
            List<NotificationMessageBase> items,
            Func<Android.Views.View, Action<int>, HolderBase> viewHolderInitializer)
            : base(items, Resource.Layout.message_box_row, viewHolderInitializer) { }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) {
            // Throws InvalidCastException if viewHolderInitializer produced a different HolderBase
            // subtype.
            var vh = (NotificationMessageHolder) holder;

            vh.Message.Text = Items[position].Message;
            // ToShortDateString formats with the current culture and drops the time of day.
            vh.Date.Text = Items[position].Timestamp.ToShortDateString();
        }
    }

    public class NotificationMessageHolder : HolderBase {
        public Android.Widget.TextView Message { get; private set; }
        public Android.Widget.TextView Date { get; private set; }

        /// <summary>
        /// Finds both TextViews once per holder, so binding does not search the view tree again.
        /// </summary>
        public NotificationMessageHolder(Android.Views.View itemView, Action<int> action)
            : base(itemView, action) {
            Message = itemView.FindViewById<Android.Widget.TextView>(Resource.Id.message_box_row_message);
            Date = itemView.FindViewById<Android.Widget.TextView>(Resource.Id.message_box_row_datetime);
        }
    }
}
