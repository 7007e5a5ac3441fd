namespace FenbeRio.Contact.Enum
{
    /// <summary>
    /// Person is the default, so a contact whose type is never set is a person.
    /// </summary>
    public enum ContactType
    {
        Person = 0,
        Company = 1
    }
}
