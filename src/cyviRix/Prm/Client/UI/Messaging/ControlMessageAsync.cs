using System;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Messaging
{
    /// <summary>Processes a message of a type in a window of its own (the processing screens are not part of this fragment).</summary>
    public class ControlMessageAsync : PrmForm
    {
        public ControlMessageAsync(Guid messageTypeUid, Guid messageUid)
        {
            MessageTypeUid = messageTypeUid;
            MessageUid = messageUid;
            Text = "Process Message";
        }

        public Guid MessageTypeUid { get; private set; }

        public Guid MessageUid { get; private set; }
    }
}
