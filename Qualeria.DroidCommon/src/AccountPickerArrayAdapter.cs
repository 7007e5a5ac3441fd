/*
 * Shows Android accounts in a list, one row per account, with the account name and its uppercased
 * first letter as a text icon. The base adapter builds or reuses each row, then GetView fills both
 * text views from the stored array.
 */
using System.Linq;

using Android.Accounts;
using Android.Content;
using Android.Widget;
using Android.Views;

namespace Qualeria.DroidCommon
{
  public class AccountPickerArrayAdapter : ArrayAdapter<Account>
  {
    readonly Account[] _accounts;

    public AccountPickerArrayAdapter (Context context, Account[] accounts)
      : base (context, Resource.Layout.account_picker_list_item, Resource.Id.account_text, accounts.ToList ())
    {
      _accounts = accounts;
    }

    public override View GetView (int position, View convertView, ViewGroup parent)
    {
      var v = base.GetView (position, convertView, parent);

      var iconText = v.FindViewById<TextView> (Resource.Id.account_icon);
      var tv = v.FindViewById<TextView> (Resource.Id.account_text);
      var text = _accounts [position].Name;
      tv.Text = text;
      // The name must be non-empty here. For example, "bob" gives the icon text "B".
      iconText.Text = text [0].ToString ().ToUpper ();

      return v;
    }
  }
}
