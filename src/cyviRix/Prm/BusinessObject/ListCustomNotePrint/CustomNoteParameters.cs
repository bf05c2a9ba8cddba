using System;
using System.Collections.Generic;

namespace cyviRix.Prm.BusinessObject.ListCustomNotePrint
{
    /// <summary>What a printed chart holds: the note sections, in print order.</summary>
    [Serializable]
    public class CustomNoteParameters
    {
        public List<string> Sections { get; set; }
    }
}
