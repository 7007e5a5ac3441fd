/*
 * Three severity levels declared in order, so their underlying values are 0, 1 and 2.
 */
namespace Qualeria.MobileBackend.Services
{
    public enum Severity
    {
        Warning,
        Error,
        Critical
    }
}
