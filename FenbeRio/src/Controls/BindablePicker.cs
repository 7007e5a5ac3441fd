using System;
using System.Linq;
using FenbeRio.ViewModels;
using Xamarin.Forms;

namespace FenbeRio.Controls
{
    /// <summary>
    /// A picker of BindablePickerViewModel items: SelectedValue is the selected item's Id (boxed
    /// Guid, null when nothing is selected) and ItemSelected is raised when an item is selected.
    /// </summary>
    public class BindablePicker : Picker
    {
        public static readonly BindableProperty SelectedValueProperty =
            BindableProperty.Create(nameof(SelectedValue), typeof(object), typeof(BindablePicker), null, BindingMode.TwoWay, propertyChanged: OnSelectedValueChanged);

        public object SelectedValue
        {
            get { return GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public BindablePicker()
        {
            SelectedIndexChanged += OnSelectedIndexChanged;
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedValue = (SelectedItem as BindablePickerViewModel)?.Id;

            if (SelectedItem != null)
            {
                ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(SelectedItem, SelectedIndex));
            }
        }

        private static void OnSelectedValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (BindablePicker)bindable;
            var item = picker.ItemsSource?.OfType<BindablePickerViewModel>().FirstOrDefault(x => Equals(x.Id, newValue));
            if (item != null && !Equals((picker.SelectedItem as BindablePickerViewModel)?.Id, newValue))
            {
                picker.SelectedItem = item;
            }
        }
    }
}
