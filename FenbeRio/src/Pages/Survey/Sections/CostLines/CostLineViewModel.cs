using System;
using MvvmHelpers;

namespace FenbeRio.Pages.Survey.Sections.CostLines
{
    /// <summary>
    /// A cost line as the cost lines page edits it; changes are notified so the group total can
    /// follow Amount.
    /// </summary>
    public class CostLineViewModel : ObservableObject
    {
        public Guid Id { get; set; }

        public Guid GroupId { get; set; }

        public Guid IdOfGroup { get; set; }

        public Guid CostlineId { get; set; }

        public int Pos { get; set; }

        private string _name;
        public string Name { get { return _name; } set { SetProperty(ref _name, value); } }

        private string _unit;
        public string Unit { get { return _unit; } set { SetProperty(ref _unit, value); } }

        private string _dimension;
        public string Dimension { get { return _dimension; } set { SetProperty(ref _dimension, value); } }

        private decimal _price;
        public decimal Price { get { return _price; } set { SetProperty(ref _price, value); } }

        private decimal _amount;
        public decimal Amount { get { return _amount; } set { SetProperty(ref _amount, value); } }
    }
}
