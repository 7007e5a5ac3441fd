/*
 * Links two contacts by id as a parent and a child.
 */
using System;

namespace FenbeRio.Contact.Model
{
    public class ContactRelation
    {
        public Guid Id { get; set; }
        public Guid ParentId { get; set; }
        public Guid ChildId { get; set; }
    }
}
