using System;
using System.Linq;
using FenbeRio.Statics;
using Xamarin.Forms;

namespace FenbeRio.Pages.Common
{
    /// <summary>
    /// The side menu: one row per section; a tap selects the section.
    /// </summary>
    public class CommonMasterPageMenu : ContentView
    {
        private readonly Section[] _sections;
        private readonly Action _afterSelect;

        public CommonMasterPageMenu(Section[] sections, Action afterSelect)
        {
            _sections = sections;
            _afterSelect = afterSelect;

            var list = new ListView
            {
                ItemsSource = sections,
                ItemTemplate = new DataTemplate(() =>
                {
                    var label = new Label { VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(10, 0) };
                    label.SetBinding(Label.TextProperty, nameof(Section.Name));
                    var selected = new DataTrigger(typeof(Label)) { Binding = new Binding(nameof(Section.IsSelected)), Value = true };
                    selected.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Palette.Befaring1 });
                    selected.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
                    label.Triggers.Add(selected);
                    return new ViewCell { View = label };
                })
            };
            list.ItemTapped += (sender, e) =>
            {
                list.SelectedItem = null;
                var section = (Section)e.Item;
                if (!section.IsTitle)
                    SelectSection(section);
            };
            Content = list;
        }

        /// <summary>
        /// Marks the section as the selected one (unless it asks not to be highlighted), runs its
        /// action and, when afterSelect is true, the callback given to the constructor.
        /// </summary>
        public void SelectSection(Section section, bool afterSelect = true)
        {
            if (section.ShouldHighlightAfterSelect)
            {
                foreach (var item in _sections.Where(x => x != section))
                    item.IsSelected = false;
                section.IsSelected = true;
            }
            section.OnSelect?.Invoke();
            if (afterSelect)
                _afterSelect?.Invoke();
        }
    }
}
