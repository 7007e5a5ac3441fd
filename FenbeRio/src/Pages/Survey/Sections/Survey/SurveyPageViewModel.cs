using System;

namespace FenbeRio.Pages.Survey.Sections.Survey
{
    /// <summary>
    /// The survey's own data: title (the base class's Title), address, dates and note.
    /// </summary>
    public class SurveyPageViewModel : BaseViewModel
    {
        private readonly Guid _surveyId;

        private string _surveyAddress;
        public string SurveyAddress { get { return _surveyAddress; } set { SetProperty(ref _surveyAddress, value); } }

        private DateTime _date;
        public DateTime Date { get { return _date; } set { SetProperty(ref _date, value); } }

        private DateTime _expirationDate;
        public DateTime ExpirationDate { get { return _expirationDate; } set { SetProperty(ref _expirationDate, value); } }

        private string _noteText;
        public string NoteText { get { return _noteText; } set { SetProperty(ref _noteText, value); } }

        private bool _isArchived;
        public bool IsArchived { get { return _isArchived; } set { SetProperty(ref _isArchived, value); } }

        public SurveyPageViewModel(Guid surveyId)
        {
            _surveyId = surveyId;
            var survey = RepositoryService.Get<DataModel.Survey>(x => x.Id == surveyId);
            Title = survey.Title;
            SurveyAddress = survey.SurveyAddress;
            Date = survey.Date;
            ExpirationDate = survey.ExpirationDate;
            NoteText = survey.NoteText;
            IsArchived = survey.IsArchived;
        }

        /// <summary>
        /// The edited fields go onto the stored row, so what other sections stored is kept; a
        /// survey deleted meanwhile stays deleted.
        /// </summary>
        public void Save()
        {
            var survey = RepositoryService.Get<DataModel.Survey>(x => x.Id == _surveyId);
            if (survey == null)
                return;
            survey.Title = Title;
            survey.SurveyAddress = SurveyAddress;
            survey.Date = Date;
            survey.ExpirationDate = ExpirationDate;
            survey.NoteText = NoteText;
            survey.IsArchived = IsArchived;
            RepositoryService.AddOrUpdate(survey);
        }

        public void Delete()
        {
            RepositoryService.Delete<DataModel.Survey>(_surveyId);
        }

        public void MoveBackToToActive()
        {
            IsArchived = false;
            Save();
        }
    }
}
