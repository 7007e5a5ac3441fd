/*
 * Wraps one RecyclerView item, caching its image, caption and edit-overlay views, and turns a tap
 * anywhere on the item into one of three events that carry the holder's position. The adapter tags
 * each holder as photo, camera or gallery by calling one of the three setters, and the click
 * handler reads that tag to pick the event. An untagged holder raises PhotoClick, because Photo is
 * the enum's default value.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System;

namespace Qualeria.DroidCommon.Adapters
{
    public class PhotoViewHolder : RecyclerView.ViewHolder
    {
        private enum HolderType
        {
            Photo,
            Camera,
            Gallery
        }

        private HolderType Type;
        public ImageView Image { get; }
        public TextView Caption { get; }
        public View EditOverlay { get; }

        public event EventHandler<int> CameraClick;
        public event EventHandler<int> GalleryClick;
        public event EventHandler<int> PhotoClick;



        public PhotoViewHolder(View itemView) : base(itemView)
        {
            Image = itemView.FindViewById<ImageView>(Resource.Id.imageView);
            Caption = itemView.FindViewById<TextView>(Resource.Id.textView);
            EditOverlay = itemView.FindViewById<View>(Resource.Id.editOverlay);
            // Removing the handler first means this holder has at most one subscription on its
            // item view.
            ItemView.Click -= ItemView_Click;
            ItemView.Click += ItemView_Click;
        }

        public void SetCameraHolder()
        {
            Type = HolderType.Camera;
        }

        public void SetGalleryHolder()
        {
            Type = HolderType.Gallery;
        }

        public void SetPhotoHolder()
        {
            Type = HolderType.Photo;
        }

        private void ItemView_Click(object sender, EventArgs e)
        {
            // AdapterPosition is read at click time, so it reflects moves since binding;
            // RecyclerView may report -1 while a layout is pending.
            if (Type == HolderType.Camera)
                OnCameraClick(AdapterPosition);
            else if (Type == HolderType.Gallery)
                OnGalleryClick(AdapterPosition);
            else
                OnPhotoClick(AdapterPosition);

        }

        protected virtual void OnCameraClick(int e)
            => CameraClick?.Invoke(this, e);

        protected virtual void OnGalleryClick(int e)
            => GalleryClick?.Invoke(this, e);

        protected virtual void OnPhotoClick(int e)
            => PhotoClick?.Invoke(this, e);

    }
}
