using System;
using Xamarin.Forms;

namespace FenbeRio.Pages.Survey.Sections.Images
{
    /// <summary>
    /// An image of the survey as the images page lists it; ImageId is the DrawingImage's Id.
    /// </summary>
    public class ImageItemModel
    {
        public Guid ImageId { get; set; }

        public string Description { get; set; }

        public bool IsMain { get; set; }

        public bool IsAttached { get; set; }

        public ImageSource Source { get; set; }

        public DateTime LastUpdateDate { get; set; }
    }
}
