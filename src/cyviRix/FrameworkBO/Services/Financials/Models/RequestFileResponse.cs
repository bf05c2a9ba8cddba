/*
 * A serializable clearing house file: its name and its content, both held as strings.
 */
using System;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>A clearing house file.</summary>
    [Serializable]
    public class RequestFileResponse
    {
        public string FileName { get; set; }
        public string Content { get; set; }
    }
}
