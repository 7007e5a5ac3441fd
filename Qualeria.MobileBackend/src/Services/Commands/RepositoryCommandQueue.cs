/*
 * Keeps a command queue as CommandData rows in the repository. Enqueuing saves a row stamped with
 * the save time and no sent time. Dequeuing stamps the sent time instead of deleting the row, so
 * sent rows can still be loaded through GetAllCommands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualeria.MobileBackend.DAL;

namespace Qualeria.MobileBackend.Services.Commands
{
    public class RepositoryCommandQueue : ICommandQueue
    {
        private readonly IRepositoryService _repositoryService;

        public RepositoryCommandQueue(IRepositoryService repositoryService)
        {
            _repositoryService = repositoryService;
        }

        public List<CommandData> GetAllCommands()
        {
            return _repositoryService.Load<CommandData>();
        }

        public List<CommandData> GetCurrentlyQueuedCommands()
        {
            // Pending rows are those with no SentDate, ordered oldest SavedDate first, so commands
            // come back in the order they were saved.
            return _repositoryService.Load<CommandData>(c => c.SentDate == null)
                                                   .OrderBy(c => c.SavedDate)
                                                   .ToList();
        }


        public void EnqueueCommand(string serializedCommand)
        {
            var commandData = new CommandData{SerializedCommand = serializedCommand, SavedDate = DateTime.Now, SentDate = null};
            _repositoryService.AddNew(commandData);
        }

        public void DequeueCommand(CommandData command)
        {
            // Stamping SentDate takes the row out of GetCurrentlyQueuedCommands, but the row stays
            // in the repository.
            command.SentDate = DateTime.Now;
            _repositoryService.AddOrUpdate(command);
        }
    }
}
