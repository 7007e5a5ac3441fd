/*
 * Claim type identifiers written in the standard claims URI form. Role sits under a different
 * schema root from the other four. Claim types are compared as exact strings, so these values must
 * stay character-for-character unchanged.
 */
namespace Qualeria.MobileBackend.Services.Identity
{
    public static class ClaimTypes
    {
        public const string Name = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name";
        public const string Surname = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/surname";
        public const string Email = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress";
        public const string Role = "http://schemas.microsoft.com/ws/2008/06/identity/claims/role";
        public const string NameIdentifier = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier";
    }
}
