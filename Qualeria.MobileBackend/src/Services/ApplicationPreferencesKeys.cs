namespace Qualeria.MobileBackend.Services
{
    /// <summary>
    /// These are preference keys as public static fields. Changing a value loses access to data
    /// already stored under the old key.
    /// </summary>
    public class ApplicationPreferencesKeys
    {
        // This string could also have been defined in resources.
        public static string USERNAME_KEY = "usernameKey";
        /// <summary>
        /// Userinfo på formatet servernavn:username:sisteinnloggingstidspunkt
        /// </summary>
        public static string USERINFO_KEY = "userinfoKey";
    }
}
