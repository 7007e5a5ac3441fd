using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Support.V7.App;

// ReSharper disable once CheckNamespace
namespace Qualeria.DroidCommon.Views
{
	/// <summary>
	/// Forces the activity to not be able to rotate when the screen is not large enough.
	/// <para>Also supports forcing a rotation if needed</para>
	/// </summary>
	public class OnlyRotateOnBigScreensActivity : AppCompatActivity
	{
		/// <summary>
		/// Gets a value indicating whether to force rotation to landscape.
		/// </summary>
		/// <value><c>true</c> if [always force landscape]; otherwise, <c>false</c>.</value>
		public virtual bool AlwaysForceLandscape => false;

		/// <summary>
		/// Gets a value indicating whether to force rotation to portrait.
		/// </summary>
		/// <value><c>true</c> if [always force portrait]; otherwise, <c>false</c>.</value>
		public virtual bool AlwaysForcePortrait => false;

		/// <inheritdoc />
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// Forcing landscape takes precedence over forcing portrait; the screen-size check
			// applies only when neither is forced.
			if (AlwaysForceLandscape)
				RequestedOrientation = ScreenOrientation.Landscape;
			else if (AlwaysForcePortrait)
				RequestedOrientation = ScreenOrientation.Portrait;
			else if (!ScreenIsLarge())
				RequestedOrientation = ScreenOrientation.Portrait;
		}

		private bool ScreenIsLarge()
		{
			// Only the size bits of the screen layout are kept, so that other flags in the value
			// do not affect the comparison.
			var screenLayout = 
				Resources.Configuration.ScreenLayout
				& ScreenLayout.SizeMask;
			// Normal and small screens, as well as an undefined size, all count as not large and
			// are locked to portrait.
			return screenLayout == ScreenLayout.SizeLarge || screenLayout == ScreenLayout.SizeXlarge;
		}
	}
}
