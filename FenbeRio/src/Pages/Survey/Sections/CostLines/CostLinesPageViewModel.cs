/*
 * Lists and edits the cost lines of one cost-line group in a survey, keeping GroupTotal equal to
 * the sum of price times amount over the in-memory lines. The constructor picks the group, fills
 * CostLines, wires recalculation and subscribes to updates from the edit page. LoadData, AddEmpty
 * and Delete change the list and the repository together, and Save writes every listed line and
 * the total back. EditCostLineCommand sends a copy out as "EditCostLine", and the edited price
 * comes back through "CostLineUpdated", matched by Id.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using AutoMapper;
using FenbeRio.CostLines.Model;
using FenbeRio.Localization;
using FenbeRio.ViewModels;
using Xamarin.Forms;

namespace FenbeRio.Pages.Survey.Sections.CostLines
{
    public class CostLinesPageViewModel : BaseViewModel
    {
        private readonly System.Guid _surveyId;
        private readonly SurveyCostlineGroup _currentCostlineGroup;
        private ObservableCollection<CostLineViewModel> _costLines;
        private decimal _groupTotal;

        public ObservableCollection<CostLineViewModel> CostLines
        {
            get { return _costLines; }
            set
            {
                if (Equals(_costLines, value)) return;
                _costLines = value;
                OnPropertyChanged(nameof(CostLines));
            }
        }

        public decimal GroupTotal
        {
            get { return _groupTotal; }
            set
            {
                if (Equals(_groupTotal, value)) return;
                _groupTotal = value;
                OnPropertyChanged(nameof(GroupTotal));
            }
        }

        public ICommand EditCostLineCommand { get; }

        public CostLinesPageViewModel(Guid currentSurveyId)
        {
            var binder = new SurveyCostLineChangedBinder();

            _surveyId = currentSurveyId;
            // Prefers the survey's group whose GroupId is Guid.Empty and falls back to any group
            // for the survey when none has an empty GroupId.
            _currentCostlineGroup = RepositoryService.Get<SurveyCostlineGroup>(x => x.SurveyId == _surveyId && x.GroupId == Guid.Empty) ?? RepositoryService.Get<SurveyCostlineGroup>(x => x.SurveyId == _surveyId);
            CostLines = new ObservableCollection<CostLineViewModel>();
            Mapper.Map(RepositoryService.Load<SurveyCostline>(x => x.IdOfGroup == _currentCostlineGroup.Id), CostLines);

            // Recalculation is tied to Amount changes only, which is why the price update below
            // calls RecalculateGroupTotal itself.
            binder.SetActionOnPropertyChanged(CostLines, nameof(CostLineViewModel.Amount), RecalculateGroupTotal);

            EditCostLineCommand = new Command((param) => {
                    // Sends a newly mapped SurveyCostline rather than the bound view model, so the
                    // edit page works on its own object until the update message comes back.
                    var dto = (CostLineViewModel)param;
                    var toEdit = new SurveyCostline();
                    Mapper.Map(dto, toEdit);
                    MessagingCenter.Send(this, "EditCostLine", toEdit);
                }
            );

            // Dropping the earlier subscription held under Application.Current before subscribing
            // again keeps one handler when this view model is recreated, so an update does not
            // also run handlers from earlier instances.
            MessagingCenter.Unsubscribe<EditCostLinePageViewModel, SurveyCostline>(Xamarin.Forms.Application.Current, "CostLineUpdated");
            MessagingCenter.Subscribe<EditCostLinePageViewModel, SurveyCostline>(Application.Current,
                "CostLineUpdated", (sender, costLine) =>
                {
                    var item = CostLines.FirstOrDefault(x => x.Id == costLine.Id);
                    if (item != null)
                    {
                        item.Price = costLine.Price;
                        RecalculateGroupTotal();
                    }
                });

            RecalculateGroupTotal();
        }

        public void Delete(CostLineViewModel toDelete)
        {
            // Removing the line from the list first lets the final recalculation exclude it; its
            // resources are found and deleted by CostlineId.
            CostLines.Remove(toDelete);
            RepositoryService.Delete<SurveyCostline>(toDelete.Id);
            foreach (var resource in RepositoryService.Load<SurveyResource>(x => x.CostlineId == toDelete.Id))
            {
                RepositoryService.Delete<SurveyResource>(resource.Id);
            }
            RecalculateGroupTotal();
        }

        private void RecalculateGroupTotal()
        {          
            // Example: a line with price 10 and amount 2 plus a line with price 5 and amount 1
            // gives 10*2 + 5*1 = 25; an empty list gives 0.
            GroupTotal = CostLines.Sum(x => x.Price * x.Amount);
        }

        public void LoadData()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;            
            
            // Highest Pos first, matching AddEmpty, which inserts the newest line at index 0.
            var result = RepositoryService
                .Load<SurveyCostline>(x => x.IdOfGroup == _currentCostlineGroup.Id)
                .OrderByDescending(x => x.Pos)
                .ToList();

            // When the repository returns no lines, the current list and total are kept as they
            // are rather than cleared.
            if (result.Any())
            {
                CostLines.Clear();
                Mapper.Map(result, CostLines);
                RecalculateGroupTotal();
            }

            IsBusy = false;
        }

        public void AddEmpty()
        {
            var rows = RepositoryService
                .Load<SurveyCostline>(x => x.IdOfGroup == _currentCostlineGroup.Id);

            // Position comes from the stored rows, not from the on-screen list: stored positions
            // 1, 3 and 2 give the new line Pos 4, and no rows give Pos 1.
            int maxPos = 0;
            if (rows != null && (rows.Any()))
            {
                maxPos = rows.Max(x => x.Pos);
            }

            var newRow = new CostLineViewModel()
            {
                GroupId = _currentCostlineGroup.GroupId,
                IdOfGroup = _currentCostlineGroup.Id,
                Id = Guid.NewGuid(),
                Pos = maxPos + 1,    //sæt pos til = højeste pos + 1
                Amount = 1
            };
            newRow.CostlineId = newRow.Id;

            var newDtoRow = new SurveyCostline();
            Mapper.Map(newRow, newDtoRow);
            // The line is stored at once, with one Calculated and one Labor resource linked
            // through CostlineId, which is the key Delete uses to remove them.
            RepositoryService.AddOrUpdate(newDtoRow);

            var calculatedResource = new SurveyResource()
            {
                Id = Guid.NewGuid(),
                CostlineId = newRow.Id,
                ResourceType = (int)ResourceType.Calculated
            };
            RepositoryService.AddOrUpdate(calculatedResource);

            var laborResource = new SurveyResource()
            {
                Id = Guid.NewGuid(),
                CostlineId = newRow.Id,
                ResourceName = TextResources.SalaryResourceName,
                Unit = TextResources.SalaryResourceType,
                ResourceType = (int)ResourceType.Labor
            };
            RepositoryService.AddOrUpdate(laborResource);

            CostLines.Insert(0, newRow);
        }

        public Guid GetSurveyId()
        {
            return _surveyId;
        }

        public void Save()
        {
            // Each line is written as a freshly mapped SurveyCostline; lines removed by Delete are
            // already gone from the repository.
            foreach (var cl in CostLines)
            {
                var dto = new SurveyCostline();
                Mapper.Map(cl, dto);
                RepositoryService.AddOrUpdate(dto);
            }
            _currentCostlineGroup.GroupTotal = GroupTotal;
            RepositoryService.AddOrUpdate(_currentCostlineGroup);
        }
    }
}
