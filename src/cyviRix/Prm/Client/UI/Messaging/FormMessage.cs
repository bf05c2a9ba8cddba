using System;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.BusinessObject.Interfaces;

namespace cyviRix.Prm.Client.UI.Messaging
{
    /// <summary>
    /// A message with its thread, its notes and its recipient history. Started by name with the
    /// message's uid (PrmForm.StartThreadedForm).
    /// </summary>
    public class FormMessage : PrmDOForm
    {
        public FormMessage(Guid messageUid)
            : this(Guid.Empty, messageUid)
        {
        }

        /// <summary>
        /// The message, or a new message of the type when the message is Guid.Empty (the main
        /// menu's New Call, New Task ...): its first note saves it.
        /// </summary>
        public FormMessage(Guid messageTypeUid, Guid messageUid)
        {
            Name = "FormMessage";
            Text = "Message";
            Width = 640;
            Height = 600;
            if (messageUid == Guid.Empty)
            {
                Message = new MessageFactory(ObjectContext).CreateObject();
                Message.MessageTypeUid = messageTypeUid;
                Message.CreatedDateTime = DateTime.Now;
            }
            else
            {
                Message = new MessageFactory(ObjectContext).FindObject(messageUid);
            }

            ControlMessageThread = new ControlMessageThread { Name = "controlMessageThread", Dock = DockStyle.Top, Height = 220, MessageObject = Message };
            ControlMessageUpdate = new ControlMessageUpdate { Name = "controlMessageUpdate", Dock = DockStyle.Bottom, Height = 150, Message = Message };
            ControlMessageNotes = new ControlMessageNotes { Name = "controlMessageNotes", Dock = DockStyle.Fill, MessageObject = Message };
            Controls.Add(ControlMessageNotes);
            Controls.Add(ControlMessageThread);
            Controls.Add(ControlMessageUpdate);
            ControlMessageNotes.BringToFront();
            ControlMessageThread.AddHandlers(this);
            ControlMessageNotes.AddHandlers(this);
            ControlMessageUpdate.AddHandlers(this);
        }

        /// <summary>The message shown.</summary>
        public BusinessObject.Message Message { get; private set; }

        /// <summary>True when the message is opened for reading only: no notes are added then.</summary>
        public bool IsReadOnly { get; set; }

        public ControlMessageThread ControlMessageThread { get; private set; }

        public ControlMessageNotes ControlMessageNotes { get; private set; }

        public ControlMessageUpdate ControlMessageUpdate { get; private set; }

        /// <summary>The note of the visit the message is about, or null.</summary>
        public IVisitNote VisitNote { get; set; }
    }
}
