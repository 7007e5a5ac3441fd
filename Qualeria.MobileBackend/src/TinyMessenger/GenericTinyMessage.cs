using System;

namespace TinyMessenger
{
	/// <summary>
    /// Base class for TinyMessage with generic content.
	/// </summary>
	public class GenericTinyMessage<TContent> : TinyMessageBase
	{
        /// <summary>
        /// Gets the content.
        /// </summary>
		public TContent Content { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericTinyMessage"/> class.
        /// </summary>
		/// <param name="sender">Message sender.</param>
        /// <param name="content">Message content.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="sender"/> is null.</exception>
		public GenericTinyMessage(object sender, TContent content)
			: base (sender)
		{
            // Content may be null or default; only the sender is checked, in the base constructor.
            this.Content = content;
		}
	}
}
