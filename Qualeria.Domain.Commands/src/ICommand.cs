/*
 * Command contract that requires only a readable Guid identifier, leaving how it gets assigned to
 * implementers.
 */
using System;

namespace Qualeria.Domain.Commands
{
    public interface ICommand
    {
        Guid Id { get; }
    }
}
