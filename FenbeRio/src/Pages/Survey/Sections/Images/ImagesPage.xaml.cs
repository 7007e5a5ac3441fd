using System;
using FenbeRio.Pages.Common;
using FenbeRio.Pages.Survey.Sections.Images.Paint;
using Xamarin.Forms;

namespace FenbeRio.Pages.Survey.Sections.Images
{
    public partial class ImagesPage : CommonView
    {
        private readonly ImagesPageViewModel ViewModel;

        public ImagesPage(Guid surveyId)
        {
            InitializeComponent();

            ViewModel = new ImagesPageViewModel(surveyId);
            BindingContext = ViewModel;

            // The view model leaves IsBusy set after a photo, a library picture or a blank picture;
            // only Load clears it, so the list is loaded again on each of these occasions.
            Show += () => ViewModel.Load();
            MessagingCenter.Subscribe<ImagesPageViewModel>(this, "RefreshPictures", sender => ViewModel.Load(), ViewModel);
            MessagingCenter.Subscribe<PaintPage>(this, "LeavingImageDrawing", sender => ViewModel.Load());
        }

        private static ImageItemModel ItemOf(object sender)
        {
            return (ImageItemModel)((BindableObject)sender).BindingContext;
        }

        private void Draw(object sender, EventArgs e)
        {
            ViewModel.OnImageTap.Execute(ItemOf(sender));
        }

        private void SetMain(object sender, EventArgs e)
        {
            ViewModel.SetImageAsMain(ItemOf(sender).ImageId);
            ViewModel.Load();
        }

        private void ToggleAttached(object sender, EventArgs e)
        {
            ViewModel.SetImageIsAttached(ItemOf(sender).ImageId);
            ViewModel.Load();
        }

        private void Delete(object sender, EventArgs e)
        {
            ViewModel.DeleteImage(ItemOf(sender).ImageId);
        }
    }
}
