/*
 * View model for choosing an offer template, with two modes set by whether a survey id is given.
 * Without a survey it edits the stored SystemSettings, whose SelectedTemplateName the page changes
 * and Save writes back. With a survey it loads that survey and its Template, and SaveSelection
 * copies the chosen template file's text into the Template's Html and flags the survey. LoadData
 * must run first, as the constructor does, because both save methods read the state it fills.
 */
using Qualeria.MobileBackend.DAL;
using FenbeRio.Controls;
using FenbeRio.DataModel;
using FenbeRio.Services;
using FenbeRio.Statics;
using FenbeRio.ViewModels;
using MvvmHelpers;
using Xamarin.Forms;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace FenbeRio.Pages.Templates
{
    using Survey = FenbeRio.DataModel.Survey;

    public class TemplateListPageViewModel : BaseViewModel
    {
        private HybridWebView _hybridWebView;

        private SystemSettings _currentSettings;

        private Survey _currentSurvey;

        private Template _currentTemplate;

        private string _baseTemplateUrl;

        private BindablePickerViewModel _selectedTemplate;

        private ObservableRangeCollection<BindablePickerViewModel> _templates;

        private readonly IImageFileService _fileService;

        private HybridWebView _webView
        {
            get => _hybridWebView;
            set
            {
                if (Equals(_hybridWebView, value)) return;
                _hybridWebView = value;
                OnPropertyChanged(nameof(_webView));
            }
        }

        public SystemSettings CurrentSettings
        {
            get => _currentSettings;
            set
            {
                if (Equals(_currentSettings, value))
                {
                    return;
                }
                _currentSettings = value;
                OnPropertyChanged(nameof(CurrentSettings));
            }
        }

        public Survey CurrentSurvey
        {
            get => _currentSurvey;
            set
            {
                if (Equals(_currentSurvey, value))
                {
                    return;
                }
                _currentSurvey = value;
                // IsSelectionMode and IsNotSelectionMode are derived from CurrentSurvey, so their
                // change notifications are raised here as well.
                OnPropertyChanged(nameof(IsSelectionMode));
                OnPropertyChanged(nameof(IsNotSelectionMode));
                OnPropertyChanged(nameof(CurrentSurvey));
            }
        }

        public Template CurrentTemplate
        {
            get => _currentTemplate;
            set
            {
                if (Equals(_currentTemplate, value))
                {
                    return;
                }
                _currentTemplate = value;
                OnPropertyChanged(nameof(CurrentTemplate));
            }
        }

        public bool IsSelectionMode => CurrentSurvey != null;

        public bool IsNotSelectionMode => CurrentSurvey == null;

        public string BaseTemplateUrl
        {
            get => _baseTemplateUrl;
            set
            {
                if (string.Equals(_baseTemplateUrl, value)) return;
                _baseTemplateUrl = value;
                OnPropertyChanged(nameof(BaseTemplateUrl));
            }
        }

        public BindablePickerViewModel SelectedTemplate
        {
            get => _selectedTemplate;
            set
            {
                if (Equals(_selectedTemplate, value)) return;
                _selectedTemplate = value;
                OnPropertyChanged(nameof(SelectedTemplate));
            }
        }

        public ObservableRangeCollection<BindablePickerViewModel> Templates
        {
            get => _templates;
            set
            {
                if (Equals(_templates, value)) return;
                _templates = value;
                OnPropertyChanged(nameof(Templates));
            }
        }

        public TemplateListPageViewModel(HybridWebView webView, Guid? currentSurveyId)
        {
            _fileService = DependencyService.Get<IImageFileService>();

            Templates = new ObservableRangeCollection<BindablePickerViewModel>();

            _webView = webView;

            LoadData(currentSurveyId);
        }


        public void LoadData(Guid? surveyId)
        {
            // Returns at once if a load is already running.
            if (IsBusy)
                return;

            IsBusy = true;

            // Given a survey id, loads that survey and the template whose SurveyId matches it;
            // reading CurrentSurvey.Id throws if the survey is not found.
            if (surveyId != null)
            {
                CurrentSurvey = RepositoryService.Get<Survey>(x => x.Id == surveyId);
                CurrentTemplate = RepositoryService.Get<Template>(x => x.SurveyId == CurrentSurvey.Id);
            }

            // Takes the first stored settings row; the preselected template comes from its
            // SelectedTemplateName.
            CurrentSettings = RepositoryService.Load<SystemSettings>().FirstOrDefault();
            BaseTemplateUrl = CurrentSettings.SelectedTemplateName;

            // Cleared before refilling so repeated loads do not duplicate entries.
            Templates.Clear();
            Templates.AddRange(TemplatesTextsHelper.List);

            // First throws if no listed template has an IdStr equal to the stored name, so the
            // settings must name an entry of TemplatesTextsHelper.List.
            SelectedTemplate = Templates.First(x => x.IdStr == BaseTemplateUrl);


            IsBusy = false;
        }

        public async Task Save()
        {
            await Task.Run(() =>
            {
                // Only the global default mode writes the settings back; in selection mode nothing
                // is saved here.
                if (IsSelectionMode == false)
                {
                    RepositoryService.AddOrUpdate(CurrentSettings);
                }

            });
        }

        public async Task SaveSelection()
        {
            await Task.Run(() =>
            {
                // IdStr serves as the file name; the file's whole text replaces any earlier Html.
                // This needs CurrentTemplate and CurrentSurvey, which LoadData sets only when
                // given a survey id.
                var htmlTemplate = _fileService.ReadTextFile(SelectedTemplate.IdStr);
                CurrentTemplate.Html = htmlTemplate;
                RepositoryService.AddOrUpdate(CurrentTemplate);

                // The survey is flagged and saved after the template row.
                CurrentSurvey.IsTemplateSelected = true;
                RepositoryService.AddOrUpdate(CurrentSurvey);

            });
        }

    }
}
