using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Resource = Qualeria.DroidCommon.Resource;

// ReSharper disable once CheckNamespace
namespace Qualeria.DroidCommon.Views
{
	/// <summary>
	/// Divider for ReyclerView with an indent.
	/// Example usage:
	/// 
	/// var self = this;
	/// DataAdapter.NotifyDataSetChanged();
	///
	/// recyclerView.AddItemDecoration(new MaterialDesignDivider(self, Resource.Drawable.divider)
	/// {
	///    IntentLeft = 5,
	///    IntentRight = 5
	///});
	/// </summary>
	public class MaterialDesignDivider : RecyclerView.ItemDecoration
	{
		private readonly Drawable _divider;
		private int intentLeft;
		private int intentRight;

		/// <summary>
		/// Gets or sets the intent left (in dp).
		/// </summary>
		/// <value>The intent left.</value>
		public int IntentLeft
		{
			// The value is stored in pixels, so the getter returns pixels and not the dp value
			// that was set; for example, setting 5 at density 2.0 reads back as 10.
			set => intentLeft = pixelsFromDp(value);
            get => intentLeft;
        }

		/// <summary>
		/// Gets or sets the intent right (in dp).
		/// </summary>
		/// <value>The intent right.</value>
		public int IntentRight
		{
			set => intentRight = pixelsFromDp(value);
            get => intentRight;
        }

		/// <inheritdoc />
		public MaterialDesignDivider(Context context, int resource)
		{
            _divider = Android.Support.V4.Content.ContextCompat.GetDrawable(context, resource);
			IntentLeft = 0;
			IntentRight = 0;
		}

		/// <inheritdoc />
        public override void OnDrawOver(Canvas c, RecyclerView parent, RecyclerView.State state)
		{
			// The inset is added inside the RecyclerView padding.
			var left = parent.PaddingLeft + intentLeft;
			var right = parent.Width - parent.PaddingRight - intentRight;

			var childCount = parent.ChildCount;
			for (var i = 0; i < childCount; i++)
			{
				var child = parent.GetChildAt(i);

				var lp = (RecyclerView.LayoutParams)child.LayoutParameters;

				// Adding TranslationY makes the divider follow items while they animate.
				var top = child.Bottom + lp.BottomMargin +
							  (int)child.TranslationY;
				var bottom = top + _divider.IntrinsicHeight;

				// The child's alpha, from 0 to 1, is mapped to the drawable's range of 0 to 255;
				// for example, 0.5 becomes 128. The shared drawable is updated for each child
				// before it is drawn.
				var newAlpha = (int) System.Math.Round(child.Alpha * 255);
				_divider.SetAlpha(newAlpha);

				_divider.Bounds = new Rect(left + (int)child.TranslationX,
													 top,
													 right + (int)child.TranslationX,
													 bottom);
				_divider.Draw(c);
			}
		}

		private static int pixelsFromDp(int dp)
		{
			var scale = Android.App.Application.Context.Resources.DisplayMetrics.Density;
			// Adding 0.5 rounds to the nearest pixel; for example, 5 dp at density 1.5 gives
			// (int)8.0, which is 8.
			return (int)(dp * scale + 0.5f);
		}
	}
}
