using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Renders the messages of one message type.
    /// </summary>
    public interface IMessageImplementationFactory
    {
        /// <summary>
        /// The full body of a message (a Message, or a view row that carries its MessageUid), as
        /// stored: RTF or plain text; null when there is none.
        /// </summary>
        string GetMessageDetail(EntityObject message);

        /// <summary>
        /// The body of a message as HTML for a message thread; null when there is none.
        /// </summary>
        string GetMessageContent(EntityObject message);
    }
}
