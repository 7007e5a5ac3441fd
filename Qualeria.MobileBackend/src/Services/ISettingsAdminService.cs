/*
 * Extends the settings contract with read and write access to the whole Settings model object.
 */
using Qualeria.MobileBackend.Model;

namespace Qualeria.MobileBackend.Services
{
    public interface ISettingsAdminService : ISettingsService
    {
        Settings Settings { get; set; }
    }
}
