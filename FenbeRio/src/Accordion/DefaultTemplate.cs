using Xamarin.Forms;

namespace Accordion
{
    public class DefaultTemplate : AbsoluteLayout
    {
        public DefaultTemplate()
        {
            Padding = 5;
            HeightRequest = 50;

            Label dateLabel = new Label { HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start, HorizontalOptions = LayoutOptions.StartAndExpand };
            Label amountLabel = new Label { HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End, HorizontalOptions = LayoutOptions.End };

            // With all flags proportional, x 0 pins the label to the left edge and x 1 (next line)
            // pins it to the right, each half the width and full height.
            Children.Add(dateLabel, new Rectangle(0, 0.5, 0.5, 1), AbsoluteLayoutFlags.All);
            Children.Add(amountLabel, new Rectangle(1, 0.5, 0.5, 1), AbsoluteLayoutFlags.All);
            // Bindings resolve against the BindingContext's Date and Amount properties; C2 shows
            // currency in the current culture with two decimals.
            dateLabel.SetBinding(Label.TextProperty, "Date", stringFormat: "{0:dd MMM yyyy}");
            amountLabel.SetBinding(Label.TextProperty, "Amount", stringFormat: "{0:C2}");
        }
    }
}
