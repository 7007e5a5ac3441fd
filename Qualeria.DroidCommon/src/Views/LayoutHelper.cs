using Android.Views;

namespace Qualeria.DroidCommon.Views
{
	/// <summary>
	/// Helper for layout operations like a progress spinner.
	/// </summary>
	public static class LayoutHelper
	{
		/// <summary>
		/// Starts a progress view (spinner) while hiding the main view.!
		/// </summary>
		/// <param name="progressBarLayout">The progress bar layout.</param>
		/// <param name="mainLayout">The main layout.</param>
		public static void StartProgressView(View progressBarLayout, View mainLayout)
		{
			// The progress view is shown before the main view is hidden, so the screen is never
			// left with neither view visible.
			progressBarLayout.Visibility = ViewStates.Visible;
			mainLayout.Visibility = ViewStates.Gone;
		}

		/// <summary>
		/// Stops a progress view (spinner) while showing the main view.!
		/// </summary>
		/// <param name="progressBarLayout">The progress bar layout.</param>
		/// <param name="mainLayout">The main layout.</param>
		public static void StopProgressView(View progressBarLayout, View mainLayout)
		{
			// Both views must be non-null; the calls fail on a null view.
			progressBarLayout.Visibility = ViewStates.Gone;
			mainLayout.Visibility = ViewStates.Visible;
		}

		/// <summary>
		/// Starts the progress view (spinner) while hiding the main views.
		/// </summary>
		/// <param name="progressBarLayout">The progress bar layout.</param>
		/// <param name="mainLayouts">The main layouts.</param>
		public static void StartProgressView(View progressBarLayout, View[] mainLayouts)
		{
			progressBarLayout.Visibility = ViewStates.Visible;
			// An empty array only toggles the progress view.
			foreach (var layout in mainLayouts)
			{
				layout.Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// Stops a progress view (spinner) while showing the main views.!
		/// </summary>
		/// <param name="progressBarLayout">The progress bar layout.</param>
		/// <param name="mainLayouts">The main layouts.</param>
		public static void StopProgressView(View progressBarLayout, View[] mainLayouts)
		{
			progressBarLayout.Visibility = ViewStates.Gone;
			foreach (var layout in mainLayouts)
			{
				layout.Visibility = ViewStates.Visible;
			}
		}
	}
}
