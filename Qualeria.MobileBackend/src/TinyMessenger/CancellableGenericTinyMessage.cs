using System;

namespace TinyMessenger
{
	/// <summary>
	/// Base class for TinyMessage with generic content.
	/// </summary>
	public class CancellableGenericTinyMessage<TContent> : TinyMessageBase
	{
		/// <summary>
		/// Gets the action to be called to cancel message execution by senders.
		/// </summary>
		public Action Cancel { get; protected set; }
		
		/// <summary>
		/// Gets the content.
		/// </summary>
		public TContent Content { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CancellableGenericTinyMessage"/> class.
        /// </summary>
		/// <param name="sender">Message sender.</param>
        /// <param name="content">Message content.</param>
		/// <param name="cancelAction">Action to cancel execution.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="sender"/> or <paramref name="cancelAction"/> are null.</exception>
		public CancellableGenericTinyMessage(object sender, TContent content, Action cancelAction)
			: base (sender)
		{
			// Runs after the base constructor, so a null sender is reported before a null cancel
			// action.
			if (cancelAction == null)
				throw new ArgumentNullException("cancelAction");

			this.Content = content;
		    // Cancel is never null after construction, so receivers can invoke it without
		    // checking.
		    this.Cancel = cancelAction;
		}
	}
}
