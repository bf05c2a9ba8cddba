using System;

namespace cyviRix.FrameworkBO.Services.Email.Models
{
    /// <summary>An unsubscribe group of the e-mail provider.</summary>
    [Serializable]
    public class EmailUnsubscribeGroupDto
    {
        public int GroupId { get; set; }
        public string Name { get; set; }
    }
}
