using System.Collections.Generic;
using System.Linq;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Edit
{
    /// <summary>Which of a person's phones take text messages.</summary>
    public static class PhoneSmsEnabledExtensions
    {
        /// <summary>The numbers of the person's phones that take text messages.</summary>
        public static List<string> GetSmsEnabledPhoneNumbers(Person person)
        {
            return new[] { person.Phone1, person.Phone2, person.Phone3, person.Phone4 }
                .Where(p => p.IsComplete && p.SmsEnabled)
                .Select(p => p.PhoneNumber)
                .ToList();
        }
    }
}
