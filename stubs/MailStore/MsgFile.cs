// Stand-in for Outlook's .msg files as Exchange and Outlook make them: an item is written as a real
// Outlook .msg with the served package MsgKit and read back with the served package MsgReader.
using System;
using System.IO;
using System.Linq;
using MsgKit.Enums;

namespace MailStore
{
    public static class MsgFile
    {
        /// <summary>Writes the item as an Outlook .msg file.</summary>
        public static void Save(Item item, string path)
        {
            Sender sender = new Sender(string.IsNullOrEmpty(item.SenderEmail) ? "unknown@localhost" : item.SenderEmail, item.SenderName);
            string cls = BaseClass(item.MessageClass);
            MsgKit.Email msg;
            // The meeting starts at the item's received time and lasts one hour, whatever start
            // and end the item itself holds.
            if (cls.StartsWith("IPM.Appointment", StringComparison.OrdinalIgnoreCase))
                msg = new MsgKit.Appointment(sender, item.Subject, false) { MeetingStart = item.ReceivedTime, MeetingEnd = item.ReceivedTime.AddHours(1) };
            else if (cls.StartsWith("IPM.Task", StringComparison.OrdinalIgnoreCase))
                msg = new MsgKit.Task(sender, item.Subject, false);
            else if (cls.StartsWith("IPM.Contact", StringComparison.OrdinalIgnoreCase))
                msg = new MsgKit.Contact(sender, item.Subject, false, false);
            else
                msg = new MsgKit.Email(sender, item.Subject, false, false, false);
            using (msg)
            {
                foreach (Recipient r in item.Recipients)
                {
                    if (r.Type == Recipient.Cc)
                        msg.Recipients.AddCc(r.Address, r.Name, AddressType.Smtp, MapiObjectType.MAPI_MAILUSER, RecipientRowDisplayType.MessagingUser);
                    else if (r.Type == Recipient.Bcc)
                        msg.Recipients.AddBcc(r.Address, r.Name, AddressType.Smtp, MapiObjectType.MAPI_MAILUSER, RecipientRowDisplayType.MessagingUser);
                    else
                        msg.Recipients.AddTo(r.Address, r.Name, AddressType.Smtp, MapiObjectType.MAPI_MAILUSER, RecipientRowDisplayType.MessagingUser);
                }
                // Only the subject, body, sender, recipients, one time and the attachments are
                // written. Named and other MAPI properties are dropped, unlike Outlook's SaveAs in
                // .msg format, and the sent and received times both take ReceivedTime.
                msg.BodyText = item.Body;
                msg.SentOn = item.ReceivedTime;
                msg.ReceivedOn = item.ReceivedTime;
                foreach (Attachment a in item.Attachments)
                    msg.Attachments.Add(new MemoryStream(a.Data), a.FileName);
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                Directory.CreateDirectory(dir);
                // Appointment, Task and Contact hide Email.Save with their own, which writes their class.
                if (msg is MsgKit.Appointment)
                    ((MsgKit.Appointment)msg).Save(path);
                else if (msg is MsgKit.Task)
                    ((MsgKit.Task)msg).Save(path);
                else if (msg is MsgKit.Contact)
                    ((MsgKit.Contact)msg).Save(path);
                else
                    msg.Save(path);
            }
        }

        /// <summary>Reads an Outlook .msg file into a new, unsaved item of the folder.</summary>
        public static Item Load(string path, Folder folder)
        {
            using (var msg = new MsgReader.Outlook.Storage.Message(path, FileAccess.Read))
            {
                Item item = folder.CreateItem(ClassOf(msg.Type));
                item.Subject = msg.Subject ?? string.Empty;
                // Trailing line breaks are cut from the body that is read back.
                item.Body = (msg.BodyText ?? string.Empty).TrimEnd('\r', '\n');
                if (msg.Sender != null)
                {
                    item.SenderName = msg.Sender.DisplayName ?? string.Empty;
                    item.SenderEmail = msg.Sender.Email ?? string.Empty;
                }
                DateTimeOffset? when = msg.ReceivedOn ?? msg.SentOn;
                if (when.HasValue)
                    item.ReceivedTime = when.Value.UtcDateTime;
                foreach (var r in msg.Recipients)
                {
                    int type = r.Type == MsgReader.Outlook.RecipientType.Cc ? Recipient.Cc
                        : r.Type == MsgReader.Outlook.RecipientType.Bcc ? Recipient.Bcc : Recipient.To;
                    item.Recipients.Add(new Recipient { Name = r.DisplayName, Address = r.Email, Type = type });
                }
                foreach (var a in msg.Attachments.OfType<MsgReader.Outlook.Storage.Attachment>())
                    item.Attachments.Add(new Attachment { FileName = a.FileName, Data = a.Data });
                return item;
            }
        }

        /// <summary>The class of the original item: a shortcut's class less its ".PamMessage..." part.</summary>
        public static string BaseClass(string messageClass)
        {
            int at = (messageClass ?? string.Empty).IndexOf(".PamMessage", StringComparison.OrdinalIgnoreCase);
            return at > 0 ? messageClass.Substring(0, at) : (messageClass ?? "IPM.Note");
        }

        static string ClassOf(MsgReader.Outlook.MessageType type)
        {
            string name = type.ToString();
            if (name.StartsWith("Appointment", StringComparison.Ordinal))
                return "IPM.Appointment";
            if (name.StartsWith("Task", StringComparison.Ordinal))
                return "IPM.Task";
            if (name.StartsWith("Contact", StringComparison.Ordinal))
                return "IPM.Contact";
            if (name.StartsWith("StickyNote", StringComparison.Ordinal))
                return "IPM.StickyNote";
            return "IPM.Note";
        }

        sealed class Sender : MsgKit.Sender
        {
            public Sender(string email, string name)
                : base(email, name ?? string.Empty, AddressType.Smtp, MessageFormat.TextOnly, false, false)
            {
            }
        }
    }
}
