/*
 * Bindable state for one survey row in a list, built on ObservableObject. Each setter stores a
 * value only when it differs and then raises PropertyChanged for it, plus any derived property
 * that depends on it. IsActive mirrors IsArchived inverted, and the row shows either its Icon or,
 * once ImageSource is set, the image.
 */
using System;
using FormsPlugin.Iconize;
using MvvmHelpers;
using Xamarin.Forms;

namespace FenbeRio.Pages.Survey.Sections.Survey
{
    public class SurveyViewModel : ObservableObject
    {
        private Guid _id;

        /// <summary>
        /// Property to uniquely identify each offer shown in list.
        /// </summary>
        public Guid Id { get { return _id; } set { if (Equals(_id, value)) return; _id = value; OnPropertyChanged(nameof(Id)); } }

        /// <summary>
        /// Items start active; IsActive has no field of its own and is recomputed from this flag.
        /// </summary>
        private bool _isArchived = false;

        public bool IsActive { get { return !_isArchived; } }
        /// <summary>
        /// IsActive is notified too, since bindings to it would otherwise keep the old value.
        /// </summary>
        public bool IsArchived { get { return _isArchived; } set { if (_isArchived == value) return; _isArchived = value; OnPropertyChanged(nameof(IsArchived)); OnPropertyChanged(nameof(IsActive)); } }

        private string _customerDataText;
        public string CustomerDataText { get { return _customerDataText; } set { if (string.Equals(_customerDataText, value)) return; _customerDataText = value; OnPropertyChanged(nameof(CustomerDataText)); } }

        
        private string _surveyAddress;
        public string SurveyAddress { get { return _surveyAddress; } set { if (string.Equals(_surveyAddress, value)) return; _surveyAddress = value; OnPropertyChanged(nameof(SurveyAddress)); } }

        
        private string _zipCode;
        public string ZipCode { get { return _zipCode; } set { if (string.Equals(_zipCode, value)) return; _zipCode = value; OnPropertyChanged(nameof(ZipCode)); } }

        
        private string _city;
        public string City { get { return _city; } set { if (string.Equals(_city, value)) return; _city = value; OnPropertyChanged(nameof(City)); } }

        
        private string _title;
        public string Title { get { return _title; } set { if (string.Equals(_title, value)) return; _title = value; OnPropertyChanged(nameof(Title)); } }
        
        
        /// <summary>
        /// DateTime equality compares the stored date and time, so assigning the same moment again
        /// raises no notification.
        /// </summary>
        private DateTime _date;
        public DateTime Date { get { return _date; } set { if (Equals(_date, value)) return; _date = value; OnPropertyChanged(nameof(Date)); } }
        
        private DateTime _expirationDate;
        public DateTime ExpirationDate { get { return _expirationDate; } set { if (Equals(_expirationDate, value)) return; _expirationDate = value; OnPropertyChanged(nameof(ExpirationDate)); } }

        /// <summary>
        /// The icon is used only while ImageSource is null; any non-null image switches the row to
        /// UseImageSource.
        /// </summary>
        public bool UseIcon => ImageSource == null;
        public bool UseImageSource => !UseIcon;

        private IconImage _icon;
        public IconImage Icon { get { return _icon; } set { if (Equals(_icon, value)) return; _icon = value; OnPropertyChanged(nameof(Icon)); } }

        private ImageSource _imageSource;

        public ImageSource ImageSource
        {
            get => _imageSource;
            set
            {
                if (Equals(_imageSource, value)) return;
                _imageSource = value;
                // Both derived flags are raised along with ImageSource because they are computed
                // from it; setting it back to null returns the row to the icon.
                OnPropertyChanged(nameof(UseIcon));
                OnPropertyChanged(nameof(UseImageSource));
                OnPropertyChanged(nameof(ImageSource));
            }
        }
    }
}
