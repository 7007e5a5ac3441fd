using System;
using Xamarin.Forms;

namespace FenbeRio.Services
{
    public class ImageDetailsDto
    {
        public ImageSource ImageSource { get; set; }

        public DateTime LastUpdateDate { get; set; }
    }
}
