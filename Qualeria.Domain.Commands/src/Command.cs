/*
 * Concrete command whose public setter fills the Guid identifier that the interface exposes as
 * read-only.
 */
using System;

namespace Qualeria.Domain.Commands
{
    public class Command : ICommand
    {
        public Command() { }
        public Guid Id { get; set; }
    }
}
