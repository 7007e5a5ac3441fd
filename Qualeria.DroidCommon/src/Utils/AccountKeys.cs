/*
 * Holds static string constants naming an account type, an account name, two token types and two
 * more keys.
 */
namespace Qualeria.DroidCommon.Utils
{
    public class AccountKeys
    {
        public static string ACCOUNT_TYPE = "no.qualeria.account";
        public static string ACCOUNT_NAME = "Qualeria";
        public static string SECURITY_TOKEN_TYPE = "QUALERIA_ACCESS_TOKEN";
        public static string REFRESH_TOKEN_TYPE = "QUALERIA_REFRESH_TOKEN";
        public static string IS_FIRST_RUN = "IS_FIRST_RUN";
        public static string REFRESH_TOKEN = "REFRESH_TOKEN";
    }
}
