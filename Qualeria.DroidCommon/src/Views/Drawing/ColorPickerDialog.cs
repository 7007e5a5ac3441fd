using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Color = Android.Graphics.Color;

namespace Qualeria.DroidCommon.Views.Drawing
{
    /// <summary>
    /// Picks a colour with a slider for each channel, alpha only when AlphaSliderVisible, and hands it to the
    /// listener when OK is pressed.
    /// </summary>
    public class ColorPickerDialog : AppCompatDialog, SeekBar.IOnSeekBarChangeListener
    {
        private readonly IOnColorChangedListener _listener;
        private Color _color;
        private View _preview;
        private SeekBar _alpha, _red, _green, _blue;

        public ColorPickerDialog(Context context, Color initialColor, IOnColorChangedListener listener) : base(context)
        {
            _color = initialColor;
            _listener = listener;
        }

        public bool AlphaSliderVisible { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.color_picker_dialog);

            _preview = FindViewById<View>(Resource.Id.color_picker_preview);
            _preview.SetBackgroundColor(_color);
            _alpha = Slider(Resource.Id.color_picker_alpha, _color.A);
            _alpha.Visibility = AlphaSliderVisible ? ViewStates.Visible : ViewStates.Gone;
            _red = Slider(Resource.Id.color_picker_red, _color.R);
            _green = Slider(Resource.Id.color_picker_green, _color.G);
            _blue = Slider(Resource.Id.color_picker_blue, _color.B);

            FindViewById<Button>(Resource.Id.color_picker_ok).Click += (s, a) =>
            {
                _listener.ColorChanged(_color);
                Dismiss();
            };
        }

        private SeekBar Slider(int id, int value)
        {
            var slider = FindViewById<SeekBar>(id);
            slider.Max = 255;
            slider.Progress = value;
            slider.SetOnSeekBarChangeListener(this);
            return slider;
        }

        public void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser)
        {
            _color = Color.Argb(_alpha.Progress, _red.Progress, _green.Progress, _blue.Progress);
            _preview.SetBackgroundColor(_color);
        }

        public void OnStartTrackingTouch(SeekBar seekBar)
        {
        }

        public void OnStopTrackingTouch(SeekBar seekBar)
        {
        }

        public interface IOnColorChangedListener
        {
            void ColorChanged(int color);
        }
    }
}
