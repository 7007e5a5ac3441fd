using System;

namespace FenbeRio.ViewModels
{
    /// <summary>
    /// One choice of a picker: a Guid or a string id, and the name shown.
    /// </summary>
    public class BindablePickerViewModel
    {
        public Guid Id { get; set; }

        public string IdStr { get; set; }

        public string Name { get; set; }
    }
}
