using System;
using MvvmHelpers;

namespace FenbeRio.Pages.Survey.Sections.Inspection
{
    /// <summary>
    /// An inspection contact as the inspection page edits it.
    /// </summary>
    public class InspectionViewModel : ObservableObject
    {
        public Guid Id { get; set; }

        private DateTime _date;
        public DateTime Date { get { return _date; } set { SetProperty(ref _date, value); } }

        private string _name;
        public string Name { get { return _name; } set { SetProperty(ref _name, value); } }

        private string _role;
        public string Role { get { return _role; } set { SetProperty(ref _role, value); } }

        private string _phone;
        public string Phone { get { return _phone; } set { SetProperty(ref _phone, value); } }

        private string _email;
        public string Email { get { return _email; } set { SetProperty(ref _email, value); } }
    }
}
