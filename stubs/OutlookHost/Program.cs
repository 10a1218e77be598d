// Stand-in for Outlook, the host program: its start. It opens the mailbox store given by
// --mailstore <dir> (or MAILSTORE_ROOT), makes a sample mailbox there when the store holds none,
// starts Outlook's part with the add-in (Host) and shows the explorer window; closing the window
// exits Outlook, which stops the add-in.
using System;
using System.Windows.Forms;
using MailStore;

namespace OutlookHost
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string root = args.Length == 2 && args[0] == "--mailstore" ? args[1] : Environment.GetEnvironmentVariable("MAILSTORE_ROOT");
            if (string.IsNullOrEmpty(root))
            {
                Console.Error.WriteLine("Usage: OutlookHost --mailstore <dir> (or MAILSTORE_ROOT)");
                Environment.Exit(2);
            }

            System.Windows.Forms.Application.EnableVisualStyles();
            // An add-in's failing event handler does not bring Outlook down: the error is written out.
            System.Windows.Forms.Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            System.Windows.Forms.Application.ThreadException += (s, e) => Console.Error.WriteLine(e.Exception);
            Host host = new Host(root);
            if (host.Root.DefaultStore == null)
                CreateSampleMailbox(host.Root);
            host.Start();
            MainForm form = new MainForm(host);
            System.Windows.Forms.Application.Run(form);
            host.Exit();
            // The add-in's timers and forms must not keep Outlook's process alive.
            Environment.Exit(0);
        }

        /// <summary>A mailbox with an owner, mails in Inbox and Inbox/Projects, an appointment, a task and a contact.</summary>
        static void CreateSampleMailbox(MailRoot root)
        {
            Owner owner = new Owner { DisplayName = "Dana Keller", SmtpAddress = "dana.keller@example.com", Account = @"EXAMPLE\dkeller", CommonName = "dkeller" };
            Store store = root.CreateStore("Mailbox - Dana Keller", false, owner);
            Folder ipm = store.IpmRoot;
            foreach (string name in new[] { "Drafts", "Sent Items", "Deleted Items", "Outbox" })
                ipm.CreateFolder(name);
            Folder inbox = ipm.CreateFolder("Inbox");
            Folder projects = inbox.CreateFolder("Projects");

            Add(inbox, "IPM.Note", 9, "Welcome to the team", "Hello Dana,\n\nwelcome aboard. Your desk is on the second floor.\n\nMarta", "Marta Ruiz", "marta.ruiz@example.com", owner);
            Add(inbox, "IPM.Note", 6, "Invoice 2024-117", "Please find the details of invoice 2024-117 below.\nAmount due: 1,250.00 EUR within 30 days.", "Accounts Payable", "billing@example.org", owner);
            Add(inbox, "IPM.Note", 2, "Lunch on Friday?", "Are you free for lunch on Friday at noon? The new place by the river.", "Tom Becker", "tom.becker@example.com", owner);
            Add(projects, "IPM.Note", 12, "Harbour project kickoff", "The kickoff meeting for the harbour project is set. Agenda: scope, budget, milestones.", "Lena Vogt", "lena.vogt@example.com", owner);
            Add(projects, "IPM.Note", 4, "Harbour project: budget draft", "Attached figures are a first budget draft for the harbour project. Comments by Monday please.", "Jonas Meyer", "jonas.meyer@example.net", owner);
            Add(ipm.CreateFolder("Calendar"), "IPM.Appointment", 1, "Quarterly review", "Quarterly review with the department heads, room 2.14.", owner.DisplayName, owner.SmtpAddress, null);
            Add(ipm.CreateFolder("Tasks"), "IPM.Task", 3, "Send travel expenses", "Collect the receipts of the Hamburg trip and send the expense report.", owner.DisplayName, owner.SmtpAddress, null);
            Add(ipm.CreateFolder("Contacts"), "IPM.Contact", 20, "Rosa Lindqvist", "Rosa Lindqvist\nSupplier contact, Nordic Parts\nrosa.lindqvist@example.org\n+46 8 555 0142", owner.DisplayName, owner.SmtpAddress, null);
        }

        static void Add(Folder folder, string messageClass, int daysAgo, string subject, string body, string senderName, string senderEmail, Owner to)
        {
            Item item = folder.CreateItem(messageClass);
            item.Subject = subject;
            item.Body = body.Replace("\n", Environment.NewLine);
            item.SenderName = senderName;
            item.SenderEmail = senderEmail;
            item.ReceivedTime = DateTime.UtcNow.AddDays(-daysAgo).AddHours(-daysAgo);
            item.CreationTime = item.ReceivedTime;
            if (to != null)
                item.Recipients.Add(new Recipient { Name = to.DisplayName, Address = to.SmtpAddress });
            item.Save();
        }
    }
}
