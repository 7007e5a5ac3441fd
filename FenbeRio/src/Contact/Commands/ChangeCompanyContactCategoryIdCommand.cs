/*
 * Carries a category id for a company contact; null is allowed.
 */
using System;
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactCategoryIdCommand : Command
    {
        public Guid? CategoryId { get; set; }
    }
}
