/*
 * Saves each message as a LogData record stamped with the device's local time (DateTime.Now),
 * passing it to the repository's AddOrUpdate so log entries are stored alongside the app's other
 * persisted data.
 */
using System;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Utils;

namespace Qualeria.MobileBackend.Services
{
    public class LogService : ILogService
    {
        private readonly IRepositoryService _repositoryService;

        public LogService(IRepositoryService repositoryService)
        {
            _repositoryService = repositoryService;
        }

        public void Logg(string message)
        {
            var logData = new LogData
            {
                Message = message,
                Timestamp = DateTime.Now
            };

            _repositoryService.AddOrUpdate(logData);
        }
    }
}
