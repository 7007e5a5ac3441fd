/*
 * Backs a page listing the inspections of one survey, keeping a bindable list of inspection view
 * models in step with the repository. The constructor loads the survey and its contact, and
 * LoadData then fills the list from stored inspections. Add and Delete write to the repository at
 * once and mirror the change in the list. Save copies edited view-model fields back onto the
 * stored inspections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeRio.ViewModels;
using FenbeRio.DataModel;
using MvvmHelpers;
using AutoMapper;

namespace FenbeRio.Pages.Survey.Sections.Inspection
{
	public class InspectionPageViewModel : BaseViewModel
	{
		#region PROPERTIES

		FenbeRio.DataModel.Survey currentSurvey;
		public FenbeRio.DataModel.Survey CurrentSurvey
		{
			get { return currentSurvey; }
			set
			{
				if (Equals(currentSurvey, value))
				{
					return;
				}
				currentSurvey = value;
				OnPropertyChanged();
			}
		}

		ObservableRangeCollection<InspectionViewModel> inspectionsList;
		public ObservableRangeCollection<InspectionViewModel> InspectionsList
		{
			get
			{
				return inspectionsList;
			}
			set
			{
				if (Object.Equals(inspectionsList, value))
				{
					return;
				}
				inspectionsList = value;
				OnPropertyChanged();
			}
		}
		#endregion

		#region CTOR
		public InspectionPageViewModel(Guid currentSurveyId)
		{
			this.CurrentSurvey = RepositoryService.Get<FenbeRio.DataModel.Survey>(x => x.Id == currentSurveyId);
			// The contact is fetched only when the survey refers to one; otherwise Contact is left
			// as it came from the repository.
			if (this.CurrentSurvey.ContactId != Guid.Empty)
			{
				this.CurrentSurvey.Contact = RepositoryService.Get<Contact.ContactDb>(x => x.Id == this.CurrentSurvey.ContactId);
			}

			InspectionsList = new ObservableRangeCollection<InspectionViewModel>();
		}
		#endregion

		#region FUNKTIONS		

		public void LoadData()
		{
			// A call made while a load is running returns without reloading.
			if (IsBusy == false)
			{
				IsBusy = true;
				var inspections = RepositoryService.Load<FenbeRio.DataModel.Inspection>()
						.Where(x => x.SurveyId == CurrentSurvey.Id)
						.OrderByDescending(x => x.Date)
						.Select(x => Mapper.Map<FenbeRio.DataModel.Inspection, InspectionViewModel>(x, new InspectionViewModel())).ToList();
				// Clearing before AddRange replaces the contents, so repeated loads do not
				// duplicate entries.
				InspectionsList.Clear();
				InspectionsList.AddRange(inspections);
				IsBusy = false;
			}
		}
		public void Add()
		{
			var newInspection = new FenbeRio.DataModel.Inspection()
			{
				Date = DateTime.Now,
				Survey = CurrentSurvey,
				SurveyId = CurrentSurvey.Id
			};

			RepositoryService.AddOrUpdate(newInspection);
			// Inserting at index 0 keeps the newest-first order that LoadData sorts by, since the
			// new inspection is dated now.
			InspectionsList.Insert(0, Mapper.Map<FenbeRio.DataModel.Inspection, InspectionViewModel>(newInspection, new InspectionViewModel()));
		}
		public void Delete(InspectionViewModel toDelete)
		{
			RepositoryService.Delete<FenbeRio.DataModel.Inspection>(toDelete.Id);
			InspectionsList.Remove(toDelete);
		}

		public void Save()
		{
			foreach (var inspection in InspectionsList)
			{
				// The view model is mapped onto the stored entity, so fields the mapping does not
				// cover keep their stored values.
				var newInspection = RepositoryService.Get<DataModel.Inspection>(x => x.Id == inspection.Id);
				Mapper.Map(inspection, newInspection);

				RepositoryService.AddOrUpdate(newInspection);
			}
		}

		#endregion
	}
}
