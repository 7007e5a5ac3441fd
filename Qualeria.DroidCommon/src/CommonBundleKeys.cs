namespace Qualeria.DroidCommon
{
  public class CommonBundleKeys
  {
    /// <summary>
    /// Each key's value equals its own name, and the screen that stores a value and the screen that
    /// reads it must use the same key, so renaming a value breaks existing bundles.
    /// </summary>
    public static string COMPANY_NAME = "COMPANY_NAME";
    public static string PROJECT_NAME = "PROJECT_NAME";
    public static string PROJECT_ID = "PROJECT_ID";
    public static string START_PROJECT_ID = "START_PROJECT_ID";
    public static string START_PROJECT_NAME = "START_PROJECT_NAME";
    public static string PROJECT_ROOT_DIRECTORY_ID = "PROJECT_ROOT_DIRECTORY_ID";

    ///USED WHEN CREATING THE BUNDLE TO HOLD THE USERNAME FOR GET TOKEN ERRORS
    public static string USERNAME = "USERNAME";

    ///USED WHEN CREATING THE BUNDLE TO HOLD WHETHER THE GET TOKEN ERROR MEANS THE USER NAME IS INVALID
    public static string IS_LOGON_FOR_TOKEN_ERROR = "IS_LOGON_FOR_TOKEN_ERROR";
  }
}
