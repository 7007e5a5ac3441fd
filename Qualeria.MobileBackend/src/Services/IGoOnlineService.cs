/*
 * Goes online and syncs commands, with blocking and Task-based variants that each return a success
 * flag.
 */
using System.Threading.Tasks;

namespace Qualeria.MobileBackend.Services
{
    public interface IGoOnlineService
    {
        bool GoOnline();

        bool SyncCommands();

        Task<bool> GoOnlineAsync();

        Task<bool> SyncAsync();

        Task<bool> SyncCommandsAsync();
    }
}
