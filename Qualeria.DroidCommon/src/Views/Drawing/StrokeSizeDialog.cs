/*
 * Shows a dialog for choosing a stroke width from 0 to 64, using a seek bar, minus and plus
 * buttons, a number and a scaled preview. The controls are tinted with the brush colour. Seek bar
 * changes go to the listener given at construction. After OnCreate, the text, preview and button
 * counter change only when the listener calls SetStrokeText, UpdateStrokePreview and
 * UpdateCurrentStrokeSize back, as DrawOnPictureActivity does.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Widget;
using Color = Android.Graphics.Color;

namespace Qualeria.DroidCommon.Views.Drawing
{
    public class StrokeSizeDialog : AppCompatDialog
	{
	    private readonly SeekBar.IOnSeekBarChangeListener _listener;
	    private readonly Color _color;
	    private readonly Context _context;
        private readonly int _initialStroke;

        private SeekBar _strokeSeekBar;
	    private TextView _strokeText;
	    private ImageView _strokeSizePreviewView;
	    private Drawable _strokeSizePreview;
	    /// <summary>
	    /// Counter for the minus and plus buttons. It follows seek bar drags only through
	    /// UpdateCurrentStrokeSize.
	    /// </summary>
	    private int _currentStrokeSize;

        public StrokeSizeDialog(Context context, SeekBar.IOnSeekBarChangeListener listener, Color color, int initialStroke) : base(context)
		{
			_listener = listener;
			_color = color;
			_context = context;
		    _initialStroke = initialStroke;
            _currentStrokeSize = initialStroke;
        }

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.stroke_size_dialog);

			var decreaseButton = FindViewById<ImageButton>(Resource.Id.stroke_decrease);
			var increaseButton = FindViewById<ImageButton>(Resource.Id.stroke_increase);

		    var smallCircle = AppCompatDrawableManager.Get().GetDrawable(_context, Resource.Drawable.stroke_small);
            var largeCircle = AppCompatDrawableManager.Get().GetDrawable(_context, Resource.Drawable.stroke_large);
		    smallCircle.SetColorFilter(_color, PorterDuff.Mode.SrcAtop);
		    largeCircle.SetColorFilter(_color, PorterDuff.Mode.SrcAtop);
            decreaseButton.SetImageDrawable(smallCircle);
		    increaseButton.SetImageDrawable(largeCircle);

		    decreaseButton.Click += (s, a) => { DecreaseClicked(); };
			increaseButton.Click += (s, a) => { IncreaseClicked(); };
			_strokeSeekBar = FindViewById<SeekBar>(Resource.Id.stroke_seek_bar);
            _strokeSeekBar.ProgressDrawable.SetColorFilter(_color, PorterDuff.Mode.SrcAtop);
		    _strokeSeekBar.Thumb.SetColorFilter(_color, PorterDuff.Mode.SrcAtop);
			_strokeSeekBar.Max = 64;
            // Progress is set before the listener is attached, so the initial value is not
            // reported back as a change.
            _strokeSeekBar.Progress = _initialStroke;
            _strokeSeekBar.SetOnSeekBarChangeListener(_listener);
            _strokeText = FindViewById<TextView>(Resource.Id.stroke_size_text);
            SetStrokeText(_initialStroke);
		    _strokeSizePreviewView = FindViewById<ImageView>(Resource.Id.stroke_size_preview);
		    _strokeSizePreview = AppCompatDrawableManager.Get().GetDrawable(_context, Resource.Drawable.stroke_preview);
            _strokeSizePreview.SetColorFilter(_color, PorterDuff.Mode.SrcAtop);
		    UpdateStrokePreview(_initialStroke);
        }

	    private void DecreaseClicked()
	    {
            // The counter is held within 0 to 64. Setting Progress makes the seek bar report the
            // new value to the listener.
            if (_currentStrokeSize > 0) _currentStrokeSize--;
            _strokeSeekBar.Progress = _currentStrokeSize;
		}

		private void IncreaseClicked()
		{
		    if (_currentStrokeSize < _strokeSeekBar.Max) _currentStrokeSize++;
            _strokeSeekBar.Progress = _currentStrokeSize;
		}

		public void SetStrokeText(int strokeSize)
		{
			_strokeText.Text = strokeSize.ToString();
		}

		public void UpdateStrokePreview(int size)
		{
		    // Five pixels are added so that even width 0 gives a visible preview; for example,
		    // width 12 makes a 17×17 bitmap.
		    size += 5;
			var bitmap = DrawableToBitmap(_strokeSizePreview);
		    var bitmapDrawable = new BitmapDrawable(_context.Resources, Bitmap.CreateScaledBitmap(bitmap, size, size, true));
			_strokeSizePreviewView.SetImageDrawable(bitmapDrawable);
		}

        private static Bitmap DrawableToBitmap(Drawable d)
        {
			  // A BitmapDrawable's own bitmap is returned as is. Other drawables are rendered at
			  // their intrinsic size, or into a 1×1 bitmap when they report no size, as colour
			  // drawables do.
			  if (d is BitmapDrawable bitmapDrawable && bitmapDrawable.Bitmap != null)
		    {
				  return bitmapDrawable.Bitmap;
			  }

			Bitmap bitmap;

			if (d.IntrinsicWidth <= 0 || d.IntrinsicHeight <= 0)
		    {
				bitmap = Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888);
			}
		    else
		    {
				bitmap = Bitmap.CreateBitmap(d.IntrinsicWidth, d.IntrinsicHeight, Bitmap.Config.Argb8888);
			}

			var canvas = new Canvas(bitmap);
			d.SetBounds(0, 0, canvas.Width, canvas.Height);
			d.Draw(canvas);
			return bitmap;
		}

	    public void UpdateCurrentStrokeSize(int size)
	    {
	        _currentStrokeSize = size;
	    }
	}
}
