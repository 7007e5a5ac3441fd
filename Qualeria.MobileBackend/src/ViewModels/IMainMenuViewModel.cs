/*
 * Main-menu state for the UI: the current OnlineState with display strings, message and project
 * counters, and a settable IsSyncing flag. It also declares actions to refresh the connection,
 * change the online state and run the two syncs, each of which returns a Task of bool. The two
 * events carry no data, so listeners must re-read the properties.
 */
using System;
using System.Threading.Tasks;
using Autofac;
using Qualeria.MobileBackend.Model;
using Qualeria.MobileBackend.Services;
using Qualeria.MobileBackend.Services.Commands;
using Qualeria.MobileBackend.Utils.Messages;

namespace Qualeria.MobileBackend.ViewModels
{
    public interface IMainMenuViewModel
    {
        OnlineState CurrentOnlineState { get; }
        string OnlineStateLong { get; }
        /// <summary>
        /// This string property shares its name with the OnlineState enum, so inside
        /// implementations the bare name can refer to either.
        /// </summary>
        string OnlineState { get; }
        string GoOnline { get; }
        string SendText { get; }
        string SyncText { get; }
        int NumberOfMessages { get; }
        int TotalProjects { get; }
        int SyncedProjects { get; }
        bool IsSyncing { get; set; }
        void RefreshConnectionState();
        event EventHandler MenuContentChanged;
        event EventHandler SyncStatusChanged;
        void ChangeOnlineState();
        Task<bool> Sync();
        Task<bool> SyncCommands();
    }
}
