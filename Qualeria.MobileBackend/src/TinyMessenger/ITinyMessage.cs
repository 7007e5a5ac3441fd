namespace TinyMessenger
{
    /// <summary>
	/// Tiny Messenger Message
	/// </summary>
	public interface ITinyMessage
	{
	    /// <summary>
		/// Sender reference
		/// </summary>
		object Sender { get; }
	}
}
