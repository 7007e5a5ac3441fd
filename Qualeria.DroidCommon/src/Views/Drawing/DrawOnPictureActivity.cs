/*
 * Lets the user draw over a picture and returns an edited copy; the picture is given in the
 * starting intent as a local path or a web address. Once the background image view is first drawn,
 * Glide loads the picture without caching. On success the activity measures the picture's
 * displayed size, scales the bitmap to that size and stacks a DrawingView of the same size over
 * it. Strokes, colour and eraser mode all share one static Paint, which the nested DrawingView
 * reads. Saving captures the canvas layout, crops it to the picture, compresses it and writes it
 * beside the original.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Request;
using Com.Bumptech.Glide.Request.Target;
using Qualeria.DroidCommon.Utils.Picture;
using Java.Lang;
using Java.IO;
using Path = Android.Graphics.Path;
using Color = Android.Graphics.Color;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace Qualeria.DroidCommon.Views.Drawing
{
    /// <summary>
    /// This class listens to the colour picker, the stroke-size seek bar, the image view's first
    /// pre-draw and the Glide result, so every callback lands here.
    /// </summary>
    [Activity(Label = "@string/photo_edit_draw")]
	public class DrawOnPictureActivity : AppCompatActivity, ColorPickerDialog.IOnColorChangedListener, SeekBar.IOnSeekBarChangeListener, ViewTreeObserver.IOnPreDrawListener, DrawOnPictureActivity.IGlideListener
	{
	    /// <summary>
	    /// Static so that the nested DrawingView can draw with it. Its width, colour and transfer
	    /// mode form the brush state for both live and committed strokes.
	    /// </summary>
	    private static Paint _paint;
		private ImageButton _colorButton;
		private ImageButton _eraserButton;
		private Drawable _colorButtonDrawable;
		private ImageView _imageBackground;
		private DrawingView _drawingView;
	    private StrokeSizeDialog _strokeSizeDialog;
	    private RelativeLayout _canvasLayout;
	    private string _path;
	    private bool _isOnline;
	    /// <summary>
	    /// Picture size in pixels as shown after the image view's scaling. Both the drawing bitmap
	    /// and the saved crop use it.
	    /// </summary>
	    private int _actualWidth, _actualHeight;
	    private int _ivWidth, _ivHeight;
	    private bool _eraserIsToggled;
	    protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.drawing_view);
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.drawing_toolbar);
            SetSupportActionBar(toolbar);
            _canvasLayout = FindViewById<RelativeLayout>(Resource.Id.canvas_layout);
            _colorButtonDrawable = AppCompatDrawableManager.Get().GetDrawable(this, Resource.Drawable.color_circle);

            _path = Intent.GetStringExtra(PhotoBundleKeys.ImagePath);
		    _isOnline = Intent.GetBooleanExtra(PhotoBundleKeys.Online, false);
		    var saveButton = FindViewById<ImageButton>(Resource.Id.draw_save);
		    var brushButton = FindViewById<ImageButton>(Resource.Id.draw_stroke);
		    _colorButton = FindViewById<ImageButton>(Resource.Id.draw_color);
		    _eraserButton = FindViewById<ImageButton>(Resource.Id.draw_erase);
		    var clearButton = FindViewById<ImageButton>(Resource.Id.draw_clear);

			saveButton.Click += (s, a) => { SaveButtonClicked(); };
			brushButton.Click += (s, a) => { BrushButtonClicked(); };
			_colorButton.Click += (s, a) => { ColorButtonClicked(); };
			_eraserButton.Click += (s, a) => { EraserButtonClicked(); };
			clearButton.Click += (s, a) => { ClearButtonClicked(); };

		    _imageBackground = FindViewById<ImageView>(Resource.Id.image_background);
		    _imageBackground.ViewTreeObserver.AddOnPreDrawListener(this);

		    _paint = new Paint
		    {
		        AntiAlias = true,
		        Dither = true,
		        Color = Color.Red,
		        StrokeJoin = Paint.Join.Round,
		        StrokeCap = Paint.Cap.Round,
		        StrokeWidth = 12
		    };

		    _paint.SetStyle(Paint.Style.Stroke);
            UpdateColorButton();
		}

	    public bool OnPreDraw()
	    {
	        // The listener is removed at once, so the picture is loaded and measured once rather
	        // than before every draw.
	        _imageBackground.ViewTreeObserver.RemoveOnPreDrawListener(this);

	        if (_isOnline)
	        {
                // Disk and memory caching are both skipped, so each open decodes the current
                // content at the path.
                Glide
                .With(this)
                .Load(_path)
                .DiskCacheStrategy(Com.Bumptech.Glide.Load.Engine.DiskCacheStrategy.None)
                .SkipMemoryCache(true)
                .Listener(new GlideListener { Listener = this })
                .Into(_imageBackground);
	        }
	        else
	        {
	            var file = new File(_path);

	            Glide.With(this)
	                .Load(file)
	                .DiskCacheStrategy(Com.Bumptech.Glide.Load.Engine.DiskCacheStrategy.None)
	                .SkipMemoryCache(true)
	                .Listener(new GlideListener {Listener = this})
	                .Into(_imageBackground);
	        }

	        return true;
	    }

	    public class GlideListener : Java.Lang.Object, IRequestListener
	    {
	        public IGlideListener Listener { get; set; }
            
            public bool OnException(Java.Lang.Exception p0, Java.Lang.Object p1, ITarget p2, bool p3)
            {
                Listener?.OnError();
                // Returning false lets Glide continue its own failure handling for the target
                // after the error dialog is raised.
                return false;
            }

            public bool OnResourceReady(Java.Lang.Object p0, Java.Lang.Object p1, ITarget p2, bool p3, bool p4)
	        {
                Listener?.OnSuccess(p0);
                // Returning true tells Glide the resource is handled, so Glide does not set it on
                // the target; OnSuccess sets it instead.
                return true;
            }
	    }

	    public interface IGlideListener
	    {
	        void OnError();
	        void OnSuccess(Java.Lang.Object b);
	    }

	    public void OnError()
	    {
	        ErrorLoadingImage();
	    }

	    public void OnSuccess(Java.Lang.Object b)
	    {
	        _imageBackground.SetImageDrawable(b as Com.Bumptech.Glide.Load.Resource.Bitmap.GlideBitmapDrawable);
	        GetImageMeasurements();
        }

	    private void GetImageMeasurements()
	    {
	        // Entries 0 and 4 of the image matrix hold the horizontal and vertical scale. Example:
	        // a 2000×1500 bitmap shown at scale 0.3 has a displayed size of 600×450.
	        var m = new float[9];
	        _imageBackground.ImageMatrix.GetValues(m);

	        var widthScaleFactor = m[0];
	        var heightScaleFactor = m[4];

	        var glideDrawable = (Com.Bumptech.Glide.Load.Resource.Bitmap.GlideBitmapDrawable)_imageBackground.Drawable;
	        var currentWidth = glideDrawable.Bitmap.Width;
	        var currentHeight = glideDrawable.Bitmap.Height;

	        _actualWidth = (int)System.Math.Round(currentWidth * widthScaleFactor);
	        _actualHeight = (int)System.Math.Round(currentHeight * heightScaleFactor);
	        _ivWidth = _imageBackground.Width;
	        _ivHeight = _imageBackground.Height;

	        // When the view scales the picture, the bitmap is replaced by one of exactly the
	        // displayed size and the decoded bitmap is recycled. The shown bitmap then maps one to
	        // one onto screen pixels.
	        if (currentWidth != _actualWidth || currentHeight != _actualHeight)
	        {
	            var newBitmap = ResizeBitmap(glideDrawable.Bitmap, _actualWidth, _actualHeight);
	            _imageBackground.SetImageBitmap(newBitmap);
	            glideDrawable.Bitmap.Recycle();
	        }

	        // The drawing layer fills the canvas layout. It is created only here, so _drawingView
	        // stays null until the picture has loaded.
	        _drawingView = new DrawingView(this, _actualWidth, _actualHeight, _ivWidth, _ivHeight)
	        {
	            DrawingCacheEnabled = true,
	            LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent,
	                ViewGroup.LayoutParams.MatchParent)
	        };

	        _canvasLayout.AddView(_drawingView);
	    }

	    private Bitmap ResizeBitmap(Bitmap b, int newWidth, int newHeight)
	    {
	        var width = b.Width;
	        var height = b.Height;
	        float scaleWidth = ((float) newWidth)/width;
	        float scaleHeight = ((float) newHeight)/height;

	        var matrix = new Matrix();
	        matrix.PostScale(scaleWidth, scaleHeight);
 
            return Bitmap.CreateBitmap(b, 0, 0, width, height, matrix, false);
        }

	    private void ErrorLoadingImage()
	    {
	        var alertBuilder = new AlertDialog.Builder(this);
	        alertBuilder.SetMessage(Resource.String.photo_edit_problem_loading);
	        alertBuilder.SetPositiveButton("OK", (s, e) =>
	        {
	            ((AlertDialog)s).Dismiss();
	            Finish();
	        });
            alertBuilder.Create().Show();
	    }

	    public void ColorChanged(int color)
	    {
	        _paint.Color = new Color(color);
	        // Picking a colour also leaves eraser mode: the transfer mode returns to normal
	        // SrcOver painting, and the eraser button loses its highlight.
	        _paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcOver));
	        UpdateColorButton();

	        if (_eraserIsToggled)
	        {
	            _eraserIsToggled = false;
	            _eraserButton.SetBackgroundColor(Color.Black);
	        }
	    }

		private void SaveButtonClicked()
		{
		    // Before the picture has loaded there is no drawing layer and nothing to save.
		    if (_drawingView == null) return;

            _canvasLayout.DrawingCacheEnabled = true;
            // The cache holds everything the layout draws, which is the picture and the drawing
            // layer on top of it. The crop below therefore contains both merged.
            var orgBitmap = _canvasLayout.DrawingCache;

		    // Example: a 600×450 picture centred in a 720×600 view starts at (60, 75). When a
		    // difference is odd, integer division drops the half pixel.
		    var offsetX = (_ivWidth - _actualWidth) / 2;
		    var offsetY = (_ivHeight - _actualHeight) / 2;

		    var croppedCanvas = Bitmap.CreateBitmap(orgBitmap, offsetX, offsetY, _actualWidth, _actualHeight);
		    orgBitmap.Recycle();
		    var compressedImage = ImagesCompressor.CompressImage(croppedCanvas);

		    var root = System.IO.Path.GetPathRoot(_path);
		    var localPath = System.IO.Path.GetDirectoryName(_path);
		    // Extensions are stripped twice. For example, photo.tmp.jpg becomes photo and the new
		    // name is photoedited.jpg; a name with only one extension loses just that one.
		    var fileNameNoExtension = System.IO.Path.GetFileNameWithoutExtension(_path);
		    fileNameNoExtension = System.IO.Path.GetFileNameWithoutExtension(fileNameNoExtension);
		    fileNameNoExtension += "edited.jpg";

            // An online picture's path is a web address, which gives no local folder to save in, so
            // its save is answered as failed.
            if (!_isOnline && root != null && localPath != null)
            {
                // localPath is already rooted, so Path.Combine drops root. The file lands beside
                // the original, for example /sdcard/x/photo.jpg gives /sdcard/x/photoedited.jpg,
                // and an existing file of that name is overwritten.
                var fullPath = System.IO.Path.Combine(root, localPath, fileNameNoExtension);
                System.IO.File.WriteAllBytes(fullPath, compressedImage);

                var data = new Intent();
                data.PutExtra(PhotoBundleKeys.ImagePath, fullPath);
                SetResult(Result.Ok, data);
            }
            else
            {
                var data = new Intent();
                // Canceled with save_failed true reports a failed save. A back press sends false
                // instead, so the caller can tell the two apart.
                data.PutExtra("save_failed", true);
                SetResult(Result.Canceled, data);
            }
            
            Finish();
        }

	    public override void OnBackPressed()
	    {
	        var intent = new Intent();
	        intent.PutExtra("save_failed", false);
	        SetResult(Result.Canceled, intent);
	        base.OnBackPressed();
	    }

		private void BrushButtonClicked()
		{
            var currentStrokeSize = (int)System.Math.Round(_paint.StrokeWidth);
            // A new dialog is built each time, so its tint and starting value follow the brush's
            // current colour and width.
            _strokeSizeDialog = new StrokeSizeDialog(this, this, _paint.Color, currentStrokeSize);
			_strokeSizeDialog.Show();
		}

		private void ColorButtonClicked()
		{
		    new ColorPickerDialog(this, _paint.Color, this)
		    {
		        AlphaSliderVisible = true
		    }.Show();
		}

		private void EraserButtonClicked()
		{
		    if (_eraserIsToggled)
		    {
		        _paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcOver));
		        UpdateColorButton();
		        _eraserIsToggled = false;
		        _eraserButton.SetBackgroundColor(Color.Black);

            }
		    else
		    {
		        // In Clear mode, committed strokes wipe pixels of the drawing bitmap to
		        // transparent, which uncovers the picture below. Meanwhile the colour button shows
		        // no colour.
		        _paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.Clear));
		        _colorButton.SetImageResource(Resource.Drawable.ic_no_color);
		        _eraserIsToggled = true;
                _eraserButton.SetBackgroundColor(Color.DarkGray);
            }
		}

		private void ClearButtonClicked()
		{
            // The drawing view exists only once the picture has loaded; before that there is nothing to clear.
            _drawingView?.ClearDrawing();
		}

		private void UpdateColorButton()
		{
		    _colorButtonDrawable.SetColorFilter(_paint.Color, PorterDuff.Mode.SrcAtop);
			_colorButton.SetImageDrawable(_colorButtonDrawable);
		}

	    public void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser)
	    {
	        // The seek bar can reach 0, but the brush never goes below 1 pixel. Example:
	        // decreasing from 1 sets progress to 0, which is stored, shown and fed back to the
	        // dialog as 1.
	        if (progress <= 0)
	        {
	            progress = 1;
	        }

	        _paint.StrokeWidth = progress;
	        _strokeSizeDialog.SetStrokeText(progress);
	        _strokeSizeDialog.UpdateStrokePreview(progress);
	        _strokeSizeDialog.UpdateCurrentStrokeSize(progress);
	    }

	    public void OnStartTrackingTouch(SeekBar seekBar)
	    {
	    }

	    public void OnStopTrackingTouch(SeekBar seekBar)
	    {
	    }

		/// <summary>
		/// A transparent layer over the picture, holding an off-screen bitmap of the picture's
		/// displayed size. The stroke in progress is drawn live in view coordinates. When the
		/// finger lifts, the stroke is copied into the bitmap.
		/// </summary>
		public class DrawingView : View
		{
			private Bitmap _bitmap;
			private Canvas _canvas;
		    private readonly Path _path;
		    private readonly Paint _bitmapPaint;
		    private readonly Paint _circlePaint;
		    private readonly Path _circlePath;
		    private readonly int _width, _height, _ivWidth, _ivHeight;
		    private int _canvasStartX, _canvasStartY;
			private float _X, _Y;

			/// <summary>
			/// Moves shorter than 4 pixels on both axes are skipped, which thins out points and
			/// smooths the curve.
			/// </summary>
			private const float _touchTolerance = 4;

			public DrawingView(Context c, int width, int height, int ivWidth, int ivHeight) : base(c)
			{
			    _width = width;
			    _height = height;
			    _ivWidth = ivWidth;
			    _ivHeight = ivHeight;
				_path = new Path();
				_bitmapPaint = new Paint(PaintFlags.Dither);
			    _circlePaint = new Paint();
				_circlePath = new Path();
				_circlePaint.AntiAlias = true;
				_circlePaint.Color = Color.Blue;
				_circlePaint.SetStyle(Paint.Style.Stroke);
				_circlePaint.StrokeJoin = Paint.Join.Miter;
				_circlePaint.StrokeWidth = 4f;
			}

			protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
			{
				base.OnSizeChanged(w, h, oldw, oldh);

			    // The view's real size is ignored: the bitmap always takes the picture's displayed
			    // size, for example 600×450.
			    w = _width;
			    h = _height;

				_bitmap = Bitmap.CreateBitmap(w, h, Bitmap.Config.Argb8888);
				 _canvas = new Canvas(_bitmap);
			}

			public void ClearDrawing()
			{
			    // ClearDrawing reuses OnSizeChanged to create a fresh, empty bitmap and canvas
			    // after recycling the old ones. The drawing cache stays off during the swap.
			    DrawingCacheEnabled = false;
			    _bitmap.Recycle();
                OnSizeChanged(_width, _height, _width, _height);
				Invalidate();
                DrawingCacheEnabled = true;
            }

			protected override void OnDraw(Canvas canvas)
			{
				base.OnDraw(canvas);
			    // Offset of the bitmap inside the view, plus one pixel. With a 720×600 view and a
			    // 600×450 picture it is (61, 76), and the clip runs from there to (659, 524).
			    _canvasStartX = (_ivWidth - _width) / 2 + 1;
			    _canvasStartY = (_ivHeight - _height) / 2 + 1;

			    var clipRect = new Rect(_canvasStartX, _canvasStartY, _ivWidth - _canvasStartX, _ivHeight - _canvasStartY);
			    canvas.ClipRect(clipRect);

				canvas.DrawBitmap(_bitmap, _canvasStartX, _canvasStartY, _bitmapPaint);
			    // The live stroke and the 30-pixel cursor ring are drawn in view coordinates on
			    // top of the bitmap, inside the same clip.
			    canvas.DrawPath(_path, _paint);
			    canvas.DrawPath(_circlePath, _circlePaint);
			}

			private void TouchStart(float x, float y)
			{
				_path.Reset();
				_path.MoveTo(x, y);
				_X = x;
				_Y = y;
			}

			private void TouchMove(float x, float y)
			{
				var dx = System.Math.Abs(x - _X);
				var dy = System.Math.Abs(y - _Y);

				if (dx >= _touchTolerance || dy >= _touchTolerance)
				{
					// Each segment curves from the previous point towards the midpoint between the
					// previous and current points. For example, moving from (10,10) to (20,10)
					// ends the segment at (15,10).
					_path.QuadTo(_X, _Y, (x + _X) / 2, (y + _Y) / 2);
					_X = x;
					_Y = y;
					_circlePath.Reset();
					_circlePath.AddCircle(_X, _Y, 30, Path.Direction.Cw);
				}
			}

			private void TouchUp()
			{
                // Shifting by the start offset turns view coordinates into bitmap coordinates
                // before the stroke is committed.
                _path.Offset(-_canvasStartX, -_canvasStartY);
			    _canvas.DrawPath(_path, _paint);

				_circlePath.Reset();
				_path.Reset();
			}

			public override bool OnTouchEvent(MotionEvent e)
			{
				var x = e.GetX();
				var y = e.GetY();

				switch (e.Action)
				{
					case MotionEventActions.Down:
						TouchStart(x, y);
						Invalidate();
						break;
					case MotionEventActions.Move:
						TouchMove(x, y);
						Invalidate();
						break;
					case MotionEventActions.Up:
						TouchUp();
						Invalidate();
						break;
				}

				// Returning true consumes Down, which the view needs in order to receive the Move
				// and Up events that follow.
				return true;
			}
		}
	}
}
