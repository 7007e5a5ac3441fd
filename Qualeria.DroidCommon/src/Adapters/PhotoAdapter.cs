/*
 * Displays photo files as a RecyclerView grid. Outside edit mode it appends two extra tiles after
 * the photos: a camera button, then a gallery button. Each bind takes the screen width divided by
 * the column count as the tile width, which sizes the button padding. Photos are loaded from disk
 * through Glide with center-crop. Tile taps raised by the view holder are forwarded to this
 * adapter's CameraClick, GalleryClick and PhotoClick events. The activity is held through a weak
 * reference, and binding stops early once it is gone.
 */
using System;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Java.IO;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Support.V4.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using View = Android.Views.View;

namespace Qualeria.DroidCommon.Adapters {
    public class PhotoAdapter : RecyclerView.Adapter {
        private readonly List<MobileBackend.Services.FileUploadService.FileObject> _data;
        private readonly int _numberOfColums;
        /// <summary>
        /// Switches off the two button tiles and shows the per-photo edit overlay; setting it
        /// changes ItemCount but raises no change notification by itself.
        /// </summary>
        public bool EditMode;
        /// <summary>
        /// Held weakly, so the adapter does not keep the activity alive; each bind checks that it
        /// is still there.
        /// </summary>
        private readonly System.WeakReference<FragmentActivity> _activity;

        public PhotoAdapter(System.WeakReference<FragmentActivity> activity, List<MobileBackend.Services.FileUploadService.FileObject> data, int numberOfColums = 2) {
            _numberOfColums = numberOfColums;
            _data = data;
            _activity = activity;
            EditMode = false;
        }

        public override int ItemCount
        {
            get
            {
                // Example: three photos give 3 items in edit mode and 5 otherwise, with positions
                // 3 and 4 being the camera and gallery tiles.
                if (EditMode) {
                    return _data.Count;
                }
                return _data.Count + 2;
            }
        }

        public event EventHandler<int> CameraClick;
        protected virtual void OnCameraClick(int e) {
            CameraClick?.Invoke(this, e);
        }

        public event EventHandler<int> GalleryClick;

        protected virtual void OnGalleryClick(int e) {
            GalleryClick?.Invoke(this, e);
        }

        public event EventHandler<int> PhotoClick;

        protected virtual void OnPhotoClick(int e) {
            PhotoClick?.Invoke(this, e);
        }

        /// <summary>
        /// Uses a single view type; OnBindViewHolder reconfigures each holder as a photo, camera or
        /// gallery tile.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) {
            View itemView =
                LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PhotoTileView, parent, false);
            return new PhotoViewHolder(itemView);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) {
            var vh = holder as PhotoViewHolder;
            if (vh == null) {
                return;
            }

            // Reads the display width on every bind; with 1080 pixels and 2 columns, imageWidth is
            // 540 and the buttons get 108 pixels of padding.
            DisplayMetrics displayMetrics = new DisplayMetrics();
            FragmentActivity activity;
            _activity.TryGetTarget(out activity);
            // If the activity has been collected, the holder is left unchanged and its click
            // handlers are not re-attached.
            if (activity == null) {
                return;
            }
            activity.WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
            int imageWidth = displayMetrics.WidthPixels / _numberOfColums;

            // The camera tile is the second-to-last position, and it exists only outside edit
            // mode.
            if (!EditMode && position == ItemCount - 2) {
                //Camera button

                var paddingDp = (int)(imageWidth * 0.2f);

                vh.Image.SetPadding(paddingDp, paddingDp, paddingDp, paddingDp);

                // Invisible rather than Gone, so the caption still takes up its space and button
                // tiles keep the same height as photo tiles.
                vh.Caption.Visibility = ViewStates.Invisible;
                vh.EditOverlay.Visibility = ViewStates.Gone;
                vh.SetCameraHolder();

                // Tints the icon with gray_button using SrcAtop, so the drawable keeps its shape
                // but takes that color.
                var color = new Color(ContextCompat.GetColor(vh.Image.Context, Resource.Color.gray_button));
                var drawable =
                    AppCompatDrawableManager.Get().GetDrawable(vh.Image.Context, Resource.Drawable.ic_add_from_camera);
                drawable.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
                vh.Image.SetImageDrawable(drawable);
            } else if (!EditMode && position == ItemCount - 1) {
                //Gallery button
                var paddingDp = (int)(imageWidth * 0.2f);

                vh.Image.SetPadding(paddingDp, paddingDp, paddingDp, paddingDp);

                vh.Caption.Visibility = ViewStates.Invisible;
                vh.EditOverlay.Visibility = ViewStates.Gone;
                vh.SetGalleryHolder();

                var color = new Color(ContextCompat.GetColor(vh.Image.Context, Resource.Color.gray_button));
                var drawable =
                    AppCompatDrawableManager.Get().GetDrawable(vh.Image.Context, Resource.Drawable.ic_library);
                drawable.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
                vh.Image.SetImageDrawable(drawable);
            } else {
                // Resets padding because a recycled holder may last have been a button tile.
                vh.Image.SetPadding(0, 0, 0, 0);

                var fileObject = _data[position];

                vh.Caption.Visibility = ViewStates.Visible;
                vh.Caption.Text = _data[position].Title;
                vh.SetPhotoHolder();
                // The caption visibility set just above is overridden here: in edit mode the
                // overlay shows and the caption hides.
                vh.EditOverlay.Visibility = EditMode ? ViewStates.Visible : ViewStates.Gone;
                vh.Caption.Visibility = EditMode ? ViewStates.Gone : ViewStates.Visible;

                // Glide loads the file into the ImageView asynchronously, center-cropped.
                using (var image = new File(fileObject.Filename)) {
                    var builder = Glide.With(vh.Image.Context)
                        .Load(image);

                    builder.CenterCrop()
                        .Into(vh.Image);
                }
            }
            // Removing before adding leaves exactly one subscription per handler on a recycled
            // holder, so a tap is not forwarded twice.
            RemoveEventhandlers(vh);
            AddEventhandlers(vh);
        }

        /// <summary>
        /// Each of these handlers re-raises the holder's event from the adapter with the same int
        /// argument.
        /// </summary>
        private void Vh_PhotoClick(object sender, int e) {
            OnPhotoClick(e);
        }

        private void Vh_GalleryClick(object sender, int e) {
            OnGalleryClick(e);
        }

        private void Vh_CameraClick(object sender, int e) {
            OnCameraClick(e);
        }

        private void AddEventhandlers(PhotoViewHolder vh) {
            vh.CameraClick += Vh_CameraClick;
            vh.GalleryClick += Vh_GalleryClick;
            vh.PhotoClick += Vh_PhotoClick;
        }

        private void RemoveEventhandlers(PhotoViewHolder vh) {
            vh.CameraClick -= Vh_CameraClick;
            vh.GalleryClick -= Vh_GalleryClick;
            vh.PhotoClick -= Vh_PhotoClick;
        }
    }
}
