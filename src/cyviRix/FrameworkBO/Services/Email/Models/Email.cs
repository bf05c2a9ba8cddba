/*
 * A serializable e-mail message holding only a recipient, subject and body, all strings.
 */
using System;

namespace cyviRix.FrameworkBO.Services.Email.Models
{
    /// <summary>An e-mail message.</summary>
    [Serializable]
    public class Email
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
