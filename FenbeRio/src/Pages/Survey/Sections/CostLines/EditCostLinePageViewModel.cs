using FenbeRio.CostLines.Model;
using Xamarin.Forms;

namespace FenbeRio.Pages.Survey.Sections.CostLines
{
    /// <summary>
    /// Edits the price of one cost line; Save hands the line back to the cost lines page by the
    /// "CostLineUpdated" message.
    /// </summary>
    public class EditCostLinePageViewModel : BaseViewModel
    {
        private readonly SurveyCostline _costLine;
        private decimal _price;

        public string Name => _costLine.Name;

        public decimal Price
        {
            get { return _price; }
            set
            {
                if (Equals(_price, value)) return;
                _price = value;
                OnPropertyChanged(nameof(Price));
            }
        }

        public EditCostLinePageViewModel(SurveyCostline costLine)
        {
            _costLine = costLine;
            Price = costLine.Price;
        }

        public void Save()
        {
            _costLine.Price = Price;
            MessagingCenter.Send(this, "CostLineUpdated", _costLine);
        }
    }
}
