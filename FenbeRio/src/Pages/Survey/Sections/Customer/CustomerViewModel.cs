/*
 * Backs the customer section of a survey page. The constructor resolves IRepositoryService from
 * the Autofac container and loads the survey. If the survey links a contact, it copies that
 * contact and its post address into bindable properties. Every setter skips equal values, sets
 * IsChanged and raises PropertyChanged, including the derived Has* and IsPerson names, so code
 * that fills fields resets IsChanged afterwards. Save writes the fields back as a contact with a
 * post address and links the survey to it, while PickCustomer saves and then waits for one choice
 * from the picker page, which UpdateSurveyWithSelectedCustomer links and loads.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Autofac;
using FenbeRio.Contact;
using FenbeRio.Contact.Enum;
using FenbeRio.DataModel;
using FenbeRio.Pages.Survey.Sections.Customer.CustomerList;
using Qualeria.MobileBackend.DAL;
using Plugin.ExternalMaps;
using Plugin.ExternalMaps.Abstractions;
using Xamarin.Forms;
using CustomerListPage = FenbeRio.Pages.Survey.Sections.Customer.CustomerList.CustomerListPage;

namespace FenbeRio.Pages.Survey.Sections.Customer
{
    public class CustomerViewModel : INotifyPropertyChanged
    {
        private readonly Guid _surveyId;

        private string name;
        private string firstName;
        private string lastName;
        private string email;
        private string phone;
        private string mobilePhone;
        private string organisationNo;
        private string address;
        private string buildingNo;
        private string zipCity;
        private string zipCode;
        private string municipality;
        private string country;
        private bool isCompany;
        /// <summary>
        /// True while the survey has no stored contact linked. Save then writes only if
        /// isContactDataFilled passes, and SaveContact gives the contact a fresh id instead of
        /// CurrentSurvey.ContactId.
        /// </summary>
        private bool hasNoContactAttached;
        private bool isChanged;
        /// <summary>
        /// Resolved once in the constructor and used for every read and write in this class.
        /// </summary>
        private readonly IRepositoryService _repositoryService;
        /// <summary>
        /// Set by LoadData; stays null when the survey id is empty or no row matches it.
        /// </summary>
        private global::FenbeRio.DataModel.Survey currentSurvey;
        public string Name
        {
            get => name;
            set
            {
                // Comparison is exact, so changing only the case (say "oslo" to "Oslo") is stored
                // and marks the view model as changed. The other text setters follow the same
                // rule.
                if (string.Equals(name, value, StringComparison.Ordinal)) return;
                name = value;
                IsChanged = true;
                OnPropertyChanged("Name");
            }
        }

        public string FirstName
        {
            get => firstName;
            set
            {
                if (string.Equals(firstName, value, StringComparison.Ordinal)) return;
                firstName = value;
                IsChanged = true;
                OnPropertyChanged("FirstName");
            }
        }

        public string LastName
        {
            get => lastName;
            set
            {
                if (string.Equals(lastName, value, StringComparison.Ordinal)) return;
                lastName = value;
                IsChanged = true;
                OnPropertyChanged("LastName");
            }
        }

        public string Email
        {
            get => email;
            set
            {
                if (string.Equals(email, value, StringComparison.Ordinal)) return;
                email = value;
                IsChanged = true;
                // HasEmail is computed from Email, so it is raised here too, or bindings on it
                // would stay stale. Phone, MobilePhone and Address raise their Has* names the same
                // way.
                OnPropertyChanged("HasEmail");
                OnPropertyChanged("Email");
            }
        }

        public string Phone
        {
            get => phone;
            set
            {
                if (string.Equals(phone, value, StringComparison.Ordinal)) return;
                phone = value;
                IsChanged = true;
                OnPropertyChanged("HasPhone");
                OnPropertyChanged("Phone");
            }
        }

        public string MobilePhone
        {
            get => mobilePhone;
            set
            {
                if (string.Equals(mobilePhone, value, StringComparison.Ordinal)) return;
                mobilePhone = value;
                IsChanged = true;
                OnPropertyChanged("HasMobilePhone");
                OnPropertyChanged("MobilePhone");
            }
        }

        public string OrganisationNo
        {
            get => organisationNo;
            set
            {
                if (string.Equals(organisationNo, value, StringComparison.Ordinal)) return;
                organisationNo = value;
                IsChanged = true;
                OnPropertyChanged("OrganisationNo");
            }
        }

        public string Address
        {
            get => address;
            set
            {
                if (string.Equals(address, value, StringComparison.Ordinal)) return;
                address = value;
                IsChanged = true;
                OnPropertyChanged("HasAddress");
                OnPropertyChanged("Address");
            }
        }

        public string BuildingNo
        {
            get => buildingNo;
            set
            {
                if (string.Equals(buildingNo, value, StringComparison.Ordinal)) return;
                buildingNo = value;
                IsChanged = true;
                OnPropertyChanged("BuildingNo");
            }
        }

        public string ZipCity
        {
            get => zipCity;
            set
            {
                if (string.Equals(zipCity, value, StringComparison.Ordinal)) return;
                zipCity = value;
                IsChanged = true;
                OnPropertyChanged("ZipCity");
            }
        }

        public string ZipCode
        {
            get => zipCode;
            set
            {
                if (string.Equals(zipCode, value, StringComparison.Ordinal)) return;
                zipCode = value;
                IsChanged = true;
                OnPropertyChanged("ZipCode");
            }
        }

        public string Municipality
        {
            get => municipality;
            set
            {
                if (string.Equals(municipality, value, StringComparison.Ordinal)) return;
                municipality = value;
                IsChanged = true;
                OnPropertyChanged("Municipality");
            }
        }

        public string Country
        {
            get => country;
            set
            {
                if (string.Equals(country, value, StringComparison.Ordinal)) return;
                country = value;
                IsChanged = true;
                OnPropertyChanged("Country");
            }
        }

        public bool IsCompany
        {
            get => isCompany;
            set
            {
                if (isCompany == value) return;
                isCompany = value;
                IsChanged = true;
                // IsPerson is the negation of IsCompany, so it changes on every change here.
                OnPropertyChanged("IsPerson");
                OnPropertyChanged("IsCompany");
            }
        }

        public bool HasNoContactAttached
        {
            get => hasNoContactAttached;
            set
            {
                if (hasNoContactAttached == value) return;
                hasNoContactAttached = value;
                IsChanged = true;
                OnPropertyChanged("HasContactAttached");
                OnPropertyChanged("HasNoContactAttached");
            }
        }

        /// <summary>
        /// Set by every other setter. It is cleared by the constructor, PopulateContact, Save and
        /// UpdateSurveyWithSelectedCustomer after they fill fields. Save only checks it when a
        /// contact is attached.
        /// </summary>
        public bool IsChanged
        {
            get => isChanged;
            set
            {
                if (isChanged == value) return;
                isChanged = value;
                OnPropertyChanged("IsChanged");
            }
        }

        public bool IsPerson => !IsCompany;

        public bool HasContactAttached => !HasNoContactAttached;

        /// <summary>
        /// A null Phone makes Phone?.Length null, and null &gt; 0 is false, so null and "" both
        /// give false.
        /// </summary>
        public bool HasPhone => Phone?.Length > 0;

        public bool HasMobilePhone => MobilePhone?.Length > 0;
        /// <summary>
        /// Also needs an "@" somewhere: "a@b" gives true and "ab" gives false. Nothing beyond the
        /// presence of "@" is checked.
        /// </summary>
        public bool HasEmail => Email?.Length > 0 && Email.Contains("@");
        public bool HasAddress => Address?.Length > 0;

        /// <summary>
        /// Command triggered by click on the view
        /// </summary>
        public ICommand TapCommand { get; }

        public ICommand PickCustomerCommand { get; }

        public global::FenbeRio.DataModel.Survey CurrentSurvey
        {
            get => currentSurvey;
            set
            {
                // Uses object.Equals, so assigning a survey object that is not equal to the
                // current one marks IsChanged.
                if (Equals(currentSurvey, value)) return;
                currentSurvey = value;
                IsChanged = true;
                OnPropertyChanged("CurrentSurvey");
            }
        }

        public CustomerViewModel(Guid surveyId)
        {
            _surveyId = surveyId;
            var container = Qualeria.MobileBackend.AutoFac.Container;
            _repositoryService = container.Resolve<IRepositoryService>();
            // Both flags start true so a survey without a contact shows as an empty company form.
            // These and LoadData's setters all raise IsChanged, which is why it is cleared at the
            // end.
            IsCompany = true;
            HasNoContactAttached = true;
            LoadData(surveyId);
            TapCommand = new Command(OnTapped);
            PickCustomerCommand = new Command(PickCustomer);
            IsChanged = false;
        }

        private void PickCustomer(object param)
        {
            // Stores the current edits before leaving for the picker page.
            Save();
            MessagingCenter.Send(this, "GoToCustomerPickerMessage");
            // Subscribed on Application.Current. UpdateSurveyWithSelectedCustomer unsubscribes, so
            // each pick handles only one selection. A picker left without a choice keeps its
            // section's subscription, so that one is dropped first.
            MessagingCenter.Unsubscribe<CustomerListPage, Guid>(Application.Current, "CustomerHasBeenChosen");
            MessagingCenter.Subscribe<CustomerListPage, Guid>(Application.Current, "CustomerHasBeenChosen", UpdateSurveyWithSelectedCustomer);
        }

        private void OnTapped(object param)
        {
            // launch corresponding app , pass value to appropriate function
            switch ((string)param)
            {
                // The command parameter is cast to string. A value matching no case does nothing,
                // and blank values are ignored in every case.
                case "Phone":
                    if (!string.IsNullOrWhiteSpace(Phone))
                        Device.OpenUri(new Uri("tel:" + Phone));

                    break;
                case "MobilePhone":
                    if (!string.IsNullOrWhiteSpace(MobilePhone))
                        Device.OpenUri(new Uri("tel:" + MobilePhone));

                    break;
                case "Email":
                    // Builds mailto:address?subject=title, taking the title from the view's
                    // resources.
                    if (!string.IsNullOrWhiteSpace(Email) && Email.Contains("@"))
                        Device.OpenUri(new Uri("mailto:" + Email + "?subject=" + CustomerView_resources.MailToActionTitle));

                    break;
                case "Map":
                    // Runs when either Address or Municipality is non-blank. The street argument
                    // joins Address and BuildingNo with a space, so "Main St" and "12" give "Main
                    // St 12". The name and the last text argument are empty.
                    if (!string.IsNullOrWhiteSpace(Address) || !string.IsNullOrWhiteSpace(Municipality))
                        CrossExternalMaps.Current.NavigateTo("", Address + " " + BuildingNo, ZipCity, Municipality, ZipCode, Country, "", NavigationType.Address);

                    break;

            }
        }
        private void PopulateContact(Guid contactId)
        {
            // An empty id means no contact, and every field keeps its current value.
            if (contactId == Guid.Empty) return;
            {
                var contact = _repositoryService.Get<ContactDb>(x => x.Id == contactId);
                // An id that finds no row also leaves all fields and flags as they were.
                if (contact != null)
                {
                    HasNoContactAttached = false;
                    // Reset to person first. Only a company contact switches it back and fills
                    // Name and OrganisationNo; it takes its own first and last name too, as
                    // SaveContact writes them for a company as well.
                    IsCompany = false;
                    if (contact.ContactType == ContactType.Company)
                    {
                        IsCompany = true;
                        Name = contact.Name;
                        OrganisationNo = contact.OrganizationNumber;
                        FirstName = contact.FirstName;
                        LastName = contact.LastName;
                    }
                    else
                    {
                        FirstName = contact.FirstName;
                        LastName = contact.LastName;
                    }

                    // Only the post address is shown. If the contact has none, the address fields
                    // are emptied, so a previous contact's address is not saved as this one's.
                    var address = _repositoryService.Load<AddressDb>(x => x.ContactId == contactId).FirstOrDefault(x => x.AddressType == AddressType.PostAddress);
                    if (address != null)
                    {
                        Address = address.Address;
                        BuildingNo = address.BuildingNo;
                        ZipCity = address.ZipCity;
                        ZipCode = address.ZipCode;
                        Municipality = address.Municipality;
                    }
                    else
                    {
                        Address = "";
                        BuildingNo = "";
                        ZipCity = "";
                        ZipCode = "";
                        Municipality = "";
                    }

                    Email = contact.Email;
                    Phone = contact.Phone;
                    MobilePhone = contact.Mobile;
                    // The setters above flagged IsChanged, but loading a stored contact is not an
                    // edit, so the flag is cleared.
                    IsChanged = false;
                }
            }
        }
        private void LoadData(Guid surveyId)
        {
            // An empty survey id skips loading altogether and leaves CurrentSurvey null.
            if (surveyId != Guid.Empty)
            {
                CurrentSurvey = _repositoryService.Get<global::FenbeRio.DataModel.Survey>(x => x.Id == surveyId);
                if (CurrentSurvey != null && CurrentSurvey.ContactId != Guid.Empty)
                {
                    // Attaches the contact object to the survey; PopulateContact still fetches the
                    // contact again by id to fill the fields.
                    CurrentSurvey.Contact = _repositoryService.Get<ContactDb>(x => x.Id == CurrentSurvey.ContactId);
                }
                if (CurrentSurvey != null)
                {
                    PopulateContact(CurrentSurvey.ContactId);
                }
            }
        }

        /// <summary>
        /// Empties every field through the setters, so bindings refresh and IsChanged ends true. It
        /// then unlinks the stored survey row from its contact and address. CurrentSurvey in memory
        /// keeps its ContactId, but with HasNoContactAttached true a later Save makes a new contact
        /// id anyway.
        /// </summary>
        public void ClearSelectedCustomer()
        {
            Name = "";
            FirstName = "";
            LastName = "";
            Email = "";
            Phone = "";
            MobilePhone = "";
            OrganisationNo = "";
            Address = "";
            BuildingNo = "";
            ZipCity = "";
            ZipCode = "";
            Municipality = "";
            Country = "";
            IsCompany = true;
            HasNoContactAttached = true;
            // Reloads the survey row by CurrentSurvey.Id so that the stored copy is the one
            // updated.
            var survey = _repositoryService.Get<global::FenbeRio.DataModel.Survey>(x => x.Id == CurrentSurvey.Id);
            survey.ContactId = Guid.Empty;
            survey.Contact = null;
            survey.SurveyAddress = null;
            _repositoryService.AddOrUpdate(survey);
        }

        private bool isContactDataFilled()
        {
            // && binds tighter than ||, so a person needs both names and a company needs Name. For
            // example, FirstName "Ann" with LastName and Name empty gives false.
            return !string.IsNullOrWhiteSpace(FirstName) && !string.IsNullOrWhiteSpace(LastName) ||
                   !string.IsNullOrWhiteSpace(Name);
        }
        private Guid SaveContact()
        {
            // Starting from CurrentSurvey.ContactId makes an attached contact's row get
            // overwritten. With no contact attached, the id is replaced by a new one.
            var contact = new ContactDb
            {
                Id = CurrentSurvey.ContactId
            };
            if (HasNoContactAttached)
            {
                contact.Id = System.Guid.NewGuid();
            }
            // The type is reset on every save. Only a company writes Name and OrganizationNumber,
            // so a person save leaves them at the new object's defaults.
            contact.ContactType = ContactType.Person;
            if (IsCompany)
            {
                contact.ContactType = ContactType.Company;
                contact.Name = Name;
                contact.OrganizationNumber = OrganisationNo;
            }
            contact.FirstName = FirstName;
            contact.LastName = LastName;
            contact.Email = Email;
            contact.Phone = Phone;
            contact.Mobile = MobilePhone;
            contact.WasSendToCloud = false;
            // Read from the stored row, which the upload updates; a new contact has none.
            contact.IsUpdatableInCloud = _repositoryService.Get<ContactDb>(x => x.Id == contact.Id)?.IsUpdatableInCloud ?? false;
            _repositoryService.AddOrUpdate(contact);
            // Reuses the contact's existing post address row if there is one, otherwise builds a
            // new one tied to contact.Id. Repeated saves therefore keep updating a single row.
            var address = _repositoryService.Load<AddressDb>(x => x.ContactId == contact.Id).FirstOrDefault(x => x.AddressType == AddressType.PostAddress);
            if (address == null)
            {
                address = new AddressDb
                {
                    AddressType = AddressType.PostAddress,
                    Id = System.Guid.NewGuid(),
                    ContactId = contact.Id
                };
            }
            address.Address = Address;
            address.BuildingNo = BuildingNo;
            address.ZipCity = ZipCity;
            address.ZipCode = ZipCode;
            // The stored country name and code come from the Country row whose Code is "NO", not
            // from the Country property.
            var country = _repositoryService.Get<global::FenbeRio.DataModel.Country>(x => x.Code == "NO");
            address.Country = country.Name;
            address.CountryCode = country.Code;
            _repositoryService.AddOrUpdate(address);
            return contact.Id;
        }

        /// <summary>
        /// Returns without writing in two cases: no contact is attached and isContactDataFilled
        /// fails, or a contact is attached and IsChanged is false.
        /// </summary>
        public void Save()
        {
            if (HasNoContactAttached)
            {
                if (!isContactDataFilled()) return;
            }
            else
            {
                if (!IsChanged) return;
            }

            var id = SaveContact();
            // Updates both the stored survey row and CurrentSurvey, so later SaveContact calls
            // reuse this contact id.
            var survey = _repositoryService.Get<global::FenbeRio.DataModel.Survey>(x => x.Id == CurrentSurvey.Id);
            survey.ContactId = id;
            CurrentSurvey.ContactId = id;
            _repositoryService.AddOrUpdate(survey);
            // From here on the contact counts as attached, so the next Save depends on IsChanged
            // rather than on filled names.
            HasNoContactAttached = false;
            IsChanged = false;
        }

        private void UpdateSurveyWithSelectedCustomer(CustomerListPage sender, Guid selectedCustomerId)
        {
            // Dropped at once so later CustomerHasBeenChosen messages do not relink this survey
            // until PickCustomer subscribes again.
            MessagingCenter.Unsubscribe<CustomerListPage, Guid>(Application.Current, "CustomerHasBeenChosen");
            var contact = _repositoryService.Get<ContactDb>(x => x.Id == selectedCustomerId);
            var survey = _repositoryService.Get<global::FenbeRio.DataModel.Survey>(x => x.Id == CurrentSurvey.Id);
            survey.ContactId = selectedCustomerId;
            survey.Contact = contact;
            _repositoryService.AddOrUpdate(survey);
            // PopulateContact fills the fields from the chosen contact. Replacing CurrentSurvey
            // afterwards sets IsChanged again, so it is cleared last.
            PopulateContact(survey.ContactId);
            CurrentSurvey = survey;
            IsChanged = false;
        }
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copied to a local so the null check and the call use the same delegate even if a
            // handler is removed in between.
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
