using System.Linq;
using AutoMapper;
using FenbeRio.Contact;
using FenbeRio.Pages.Survey.Sections.Survey;
using MvvmHelpers;

namespace FenbeRio.Pages.List
{
    /// <summary>
    /// The surveys of one list: the active ones or the archived ones, newest first.
    /// </summary>
    public class ListPageViewModel : BaseViewModel
    {
        private readonly bool _active;

        public ObservableRangeCollection<SurveyViewModel> Surveys { get; } = new ObservableRangeCollection<SurveyViewModel>();

        public ListPageViewModel(bool active)
        {
            _active = active;
        }

        public void LoadData()
        {
            var surveys = RepositoryService.Load<DataModel.Survey>(x => x.IsArchived == !_active)
                .OrderByDescending(x => x.Date)
                .Select(x =>
                {
                    var row = Mapper.Map<DataModel.Survey, SurveyViewModel>(x);
                    if (x.ContactId != System.Guid.Empty)
                        row.CustomerDataText = RepositoryService.Get<ContactDb>(c => c.Id == x.ContactId)?.GetName();
                    return row;
                }).ToList();
            Surveys.Clear();
            Surveys.AddRange(surveys);
        }
    }
}
