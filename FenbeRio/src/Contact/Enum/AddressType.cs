namespace FenbeRio.Contact.Enum
{
    /// <summary>
    /// Sent to the backend as a number. The value is the address slot of the contact commands,
    /// e.g. Address1 and ZipCode1 hold the post address.
    /// </summary>
    public enum AddressType
    {
        PostAddress = 1
    }
}
