/*
 * Lazily creates one static DataViewModel on first read of ViewModel; every later read returns
 * that same instance, and its InspectionsList stays null until a caller sets it.
 */
using System.Collections.ObjectModel;

using Qualeria.MobileBackend.Services.Identity; 
using Autofac;

namespace FenbeRio.Pages.Survey.Sections.Inspection
{
	public class InspectionPageData
	{
		private static DataViewModel dataViewModel;
		public static DataViewModel ViewModel
		{
			get { return dataViewModel ?? (dataViewModel = new DataViewModel()); }
		}


		public class DataViewModel
		{
			public string Phone { get; set; }

			public string Email { get; set; }

			public ObservableCollection<InspectionViewModel> InspectionsList { get; set; } 
		}


	}
}
