using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace FenbeRio.Pages.Survey.Sections.CostLines
{
    /// <summary>
    /// Runs an action when the named property changes on any line of a collection, including
    /// lines added later; removed lines are let go.
    /// </summary>
    public class SurveyCostLineChangedBinder
    {
        public void SetActionOnPropertyChanged(ObservableCollection<CostLineViewModel> lines, string propertyName, Action action)
        {
            PropertyChangedEventHandler onChanged = (sender, e) =>
            {
                if (e.PropertyName == propertyName)
                {
                    action();
                }
            };

            foreach (var line in lines)
            {
                line.PropertyChanged += onChanged;
            }

            lines.CollectionChanged += (sender, e) =>
            {
                if (e.OldItems != null)
                {
                    foreach (CostLineViewModel line in e.OldItems)
                    {
                        line.PropertyChanged -= onChanged;
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (CostLineViewModel line in e.NewItems)
                    {
                        line.PropertyChanged += onChanged;
                    }
                }
            };
        }
    }
}
