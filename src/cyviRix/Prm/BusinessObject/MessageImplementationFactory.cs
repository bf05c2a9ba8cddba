using System;
using System.Net;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The rendering every message type uses: the message's <see cref="Message.Detail"/>.
    /// </summary>
    public class MessageImplementationFactory : IMessageImplementationFactory
    {
        /// <summary>
        /// The message's stored body; for a view row, the body of the Message its MessageUid
        /// names.
        /// </summary>
        public string GetMessageDetail(EntityObject message)
        {
            Message stored = message as Message;
            if (stored == null && message != null && message.Row.Table.Columns.Contains("MessageUid") && !message.IsDBNullValue("MessageUid"))
            {
                stored = message.Context.GetObjectFromTable<Message>((Guid)message.Row["MessageUid"]);
            }
            return stored == null ? null : stored.Detail;
        }

        /// <summary>
        /// The message's body HTML-encoded, line breaks kept.
        /// </summary>
        public string GetMessageContent(EntityObject message)
        {
            string detail = GetMessageDetail(message);
            return detail == null ? null : WebUtility.HtmlEncode(detail).Replace("\r\n", "<br/>").Replace("\n", "<br/>");
        }
    }
}
