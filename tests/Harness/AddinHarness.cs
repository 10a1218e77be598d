/*
 * Builds a test fixture: a mail store in a fresh temp directory, an archive server process on a
 * free loopback port, and registry settings that point the add-in at both. It then starts the
 * Outlook host and its add-in on a dedicated STA thread running a message loop. Tests run add-in
 * work there through Ui, which blocks until the work ends. Queued dialog answers are matched
 * against open forms by a timer on that same thread. The server can be stopped and restarted on
 * the same port, and Dispose tears everything down.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using MailStore;
using Microsoft.Win32;
using OutlookHost;
using TelveZa;

namespace Tests.Harness
{
    /// <summary>
    /// Runs the host (stubs/OutlookHost) in-process on a UI thread of its own, on a temporary mailbox
    /// store and a running archive server replacement, with the add-in's registry settings pointing
    /// at it. Work for the add-in goes through Ui(...); modal dialogs are answered by Answer(...).
    /// </summary>
    public sealed class AddinHarness : IDisposable
    {
        const string RegPath = @"HKEY_CURRENT_USER\SOFTWARE\Brabefen\PAM4Exchange Outlook Addin";
        /// <summary>
        /// Null when no TelveZa.sln is found above the base directory; StartServer then needs
        /// ARCHIVESERVER_DLL to be set.
        /// </summary>
        public static readonly string RepoRoot = FindRepoRoot();

        /// <summary>
        /// Pending dialog answers, in the order they were queued. Tests add to the list on their
        /// own thread and the UI timer consumes from it, so every access locks the list.
        /// </summary>
        readonly List<Func<Form, bool>> _answers = new List<Func<Form, bool>>();
        readonly Thread _thread;
        Form _ui;
        Process _server;

        public AddinHarness()
        {
            // Eight hex characters of a new Guid keep the directories of separate runs apart.
            Dir = Path.Combine(Path.GetTempPath(), "telveza-tests-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            MailDir = Path.Combine(Dir, "mailstore");
            Directory.CreateDirectory(Path.Combine(Dir, "temp"));
            // The add-in keeps its temporary files under %temp%.
            Environment.SetEnvironmentVariable("temp", Path.Combine(Dir, "temp"));
            // The store exists before the host starts, so the host opens this mailbox at MailDir.
            Store = new MailRoot(MailDir).CreateStore("Mailbox - Anna Archer", false, new Owner
            {
                DisplayName = "Anna Archer", SmtpAddress = "anna.archer@example.org", Account = @"EXAMPLE\anna", CommonName = "anna"
            });
            Inbox = Store.IpmRoot.CreateFolder("Inbox");
            Port = FreePort();
            // The server must answer before the add-in starts, because the add-in connects to it
            // once it runs.
            StartServer();
            // The servers as the installer configures them for the machine, and as the user's.
            foreach (string key in new[] { RegPath, RegPath.Replace("HKEY_CURRENT_USER", "HKEY_LOCAL_MACHINE") })
            {
                Registry.SetValue(key, "RETRIEVESERVER", "127.0.0.1:" + Port);
                Registry.SetValue(key, "ARCHIVESERVER", "127.0.0.1:" + Port);
                Registry.SetValue(key, "PROTOCOL", "http");
            }
            Registry.SetValue(RegPath, "ADDINCACHE", Path.Combine(Dir, "cache"));
            Registry.SetValue(RegPath, "CONNECTIONCHECKINTERVAL", 2, RegistryValueKind.DWord);
            Registry.SetValue(RegPath, "MENUENABLED", 1, RegistryValueKind.DWord);
            Registry.SetValue(RegPath, "DebugLevel", 1, RegistryValueKind.DWord);
            Registry.SetValue(RegPath, "TOOLBARENABLED", 1, RegistryValueKind.DWord);

            // The constructor blocks until the UI thread has created its form's handle; without a
            // handle, Invoke on _ui would fail.
            using (ManualResetEvent ready = new ManualResetEvent(false))
            {
                _thread = new Thread(() =>
                {
                    _ui = new Form();
                    IntPtr handle = _ui.Handle;
                    // A WinForms timer ticks on the UI thread. It keeps ticking while a modal
                    // dialog's own loop runs, which lets it answer dialogs the add-in shows
                    // modally.
                    System.Windows.Forms.Timer answerer = new System.Windows.Forms.Timer { Interval = 100 };
                    answerer.Tick += delegate { AnswerDialogs(); };
                    answerer.Start();
                    ready.Set();
                    // The loop runs without a main form, until Dispose posts ExitThread.
                    Application.Run();
                });
                // WinForms and the COM-style host need a single-threaded apartment.
                _thread.SetApartmentState(ApartmentState.STA);
                // As a background thread, it does not keep the test process alive if Dispose is
                // never reached.
                _thread.IsBackground = true;
                _thread.Start();
                ready.WaitOne();
            }
            // Mono's settings provider reads the test runner's own configuration, not the test
            // domain's copy of TelveZa.dll.config: the shipped value is given here.
            TelveZa.Properties.Settings.Default["UseDirectMessageDownload"] = true;
            // The host and ribbon are made on the UI thread, so the add-in's callbacks run there
            // as they do in Outlook.
            Ui(() =>
            {
                Host = new Host(MailDir);
                Host.Start();
                Ribbon = new RibbonHost(Host.AddIn.RibbonExtensibility, "Microsoft.Outlook.Explorer");
            });
        }

        public string Dir { get; }
        public string MailDir { get; }
        public int Port { get; }
        public Store Store { get; }
        public Folder Inbox { get; }
        public Host Host { get; private set; }
        public RibbonHost Ribbon { get; private set; }

        internal static GlobalStuff.AddinModes Mode
        {
            // Hidden while the add-in has no status object.
            get { return GlobalStuff.mStatus == null ? GlobalStuff.AddinModes.Hidden : GlobalStuff.mStatus.mAddinMode; }
        }

        /// <summary>Runs the work on the host's UI thread, as Outlook runs the add-in's callbacks.</summary>
        public void Ui(Action work)
        {
            // Control.Invoke waits for the work and rethrows its exception on the caller, so a
            // failing assertion inside Ui fails the test.
            _ui.Invoke(work);
        }

        public T Ui<T>(Func<T> work)
        {
            return (T)_ui.Invoke(work);
        }

        /// <summary>The next shown form of the type gets the answer (a click, a tick), as a user gives it.</summary>
        public void Answer<TForm>(Action<TForm> answer) where TForm : Form
        {
            lock (_answers)
            {
                _answers.Add(f =>
                {
                    TForm form = f as TForm;
                    // Returning false leaves this answer queued for a later form or tick.
                    if (form == null || !form.Visible)
                        return false;
                    answer(form);
                    return true;
                });
            }
        }

        /// <summary>The next shown MessageBox.Show box (Mono's MessageBox.MessageBoxForm) is closed with the result.</summary>
        public void AnswerMessageBox(DialogResult result)
        {
            lock (_answers)
            {
                _answers.Add(f =>
                {
                    // Matched by type name, as the test cannot name Mono's form type.
                    if (f.GetType().Name != "MessageBoxForm" || !f.Visible)
                        return false;
                    f.DialogResult = result;
                    return true;
                });
            }
        }

        /// <summary>The next shown file dialog (Mono's CommonDialog.DialogForm) gets the path typed as its file name, then Open or Save.</summary>
        public void AnswerFileDialog(string path)
        {
            lock (_answers)
            {
                _answers.Add(f =>
                {
                    if (f.GetType().Name != "DialogForm" || !f.Visible)
                        return false;
                    // The lambda is declared first so it can call itself; it yields every
                    // descendant control, depth first.
                    Func<Control, IEnumerable<Control>> all = null;
                    all = c => c.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(all(child)));
                    // Only a plain ComboBox in DropDown style is picked, which is taken to be the
                    // file name box.
                    all(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    ((Button)f.AcceptButton).PerformClick();
                    return true;
                });
            }
        }

        void AnswerDialogs()
        {
            // The list is copied because an answer can close a form and change OpenForms during
            // the loop. Each form takes at most the first queued answer that accepts it, and that
            // answer runs inside the test.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                lock (_answers)
                {
                    Func<Form, bool> handled = _answers.FirstOrDefault(a => a(form));
                    if (handled != null)
                        _answers.Remove(handled);
                }
            }
        }

        /// <summary>
        /// Polls every 100 ms and returns false once more than the given seconds have passed. With
        /// 40 seconds, that is about 400 checks.
        /// </summary>
        public static bool WaitUntil(Func<bool> condition, int seconds = 30)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                    return false;
                Thread.Sleep(100);
            }
            return true;
        }

        /// <summary>A saved item in the folder, as mail delivery leaves it.</summary>
        public Item NewItem(Folder folder, string messageClass, string subject, string body)
        {
            Item item = folder.CreateItem(messageClass);
            item.Subject = subject;
            item.Body = body;
            item.SenderName = "Bob Baker";
            item.SenderEmail = "bob.baker@example.org";
            item.Recipients.Add(new Recipient { Name = "Anna Archer", Address = "anna.archer@example.org" });
            // Received five minutes ago, in UTC.
            item.ReceivedTime = DateTime.UtcNow.AddMinutes(-5);
            item.Save();
            return item;
        }

        /// <summary>The server's record of an archived document (its versions' metadata), or null.</summary>
        public string ArchivedDocument(string docId)
        {
            // The layout under Dir/archive, the directory that StartServer gives the server as
            // --store.
            string file = Path.Combine(Dir, "archive", "documents", docId, "document.xml");
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        /// <summary>Shows the folder in the explorer and selects the items, as the user does.</summary>
        public void Select(params Item[] items)
        {
            Ui(() =>
            {
                var explorer = (Microsoft.Office.Interop.Outlook.OutlookExplorer)Host.Application.ActiveExplorer();
                // items[0] decides the folder, so at least one item is needed and all of them
                // should be in that folder.
                var folder = Host.Application.Session.GetFolderFromID(items[0].Folder.EntryID);
                // The folder is switched only when it differs from the current one.
                if (explorer.CurrentFolder == null || explorer.CurrentFolder.EntryID != folder.EntryID)
                    explorer.CurrentFolder = folder;
                explorer.Select(items.Select(i => Host.Application.Session.GetItemFromID(i.EntryID)).ToArray());
            });
        }

        public void StartServer()
        {
            // ARCHIVESERVER_DLL takes precedence; otherwise the most recently written
            // ArchiveServer.dll under any build folder is used, and First throws when none exists.
            string dll = Environment.GetEnvironmentVariable("ARCHIVESERVER_DLL") ?? Directory
                .GetFiles(Path.Combine(RepoRoot, "stubs", "ArchiveServer", "bin"), "ArchiveServer.dll", SearchOption.AllDirectories)
                .OrderByDescending(File.GetLastWriteTimeUtc).First();
            ProcessStartInfo start = new ProcessStartInfo("dotnet",
                string.Format("\"{0}\" --urls http://127.0.0.1:{1} --store \"{2}\" --mailstore \"{3}\"", dll, Port, Path.Combine(Dir, "archive"), MailDir))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            _server = Process.Start(start);
            // Output is read and discarded so the redirected pipes never fill up and block the
            // server.
            _server.OutputDataReceived += delegate { };
            _server.ErrorDataReceived += delegate { };
            _server.BeginOutputReadLine();
            _server.BeginErrorReadLine();
            // Gives the server up to 60 seconds to answer with HTTP 200.
            if (!WaitUntil(ServerAnswers, 60))
                throw new InvalidOperationException("The archive server did not start");
        }

        public void StopServer()
        {
            if (_server != null && !_server.HasExited)
            {
                _server.Kill();
                _server.WaitForExit();
            }
            // Nulling the field makes a second call a no-op, so Dispose after a test's StopServer
            // is harmless.
            _server = null;
        }

        bool ServerAnswers()
        {
            try
            {
                WebRequest request = WebRequest.Create("http://127.0.0.1:" + Port + "/exchangePAMWS/exchangePAMWS.asmx");
                // Without a proxy, the loopback request goes straight to the server.
                request.Proxy = null;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    return response.StatusCode == HttpStatusCode.OK;
            }
            catch (WebException)
            {
                // GetResponse throws WebException when the connection is refused or the status is
                // not a success, so the polling simply continues.
                return false;
            }
        }

        /// <summary>The host exits: the add-in's Shutdown and Quit.</summary>
        public void Exit()
        {
            if (Host != null && Host.AddIn != null)
                Ui(() => Host.Exit());
        }

        public void Dispose()
        {
            Exit();
            // The call is posted rather than invoked, so Dispose does not wait for the loop to
            // end.
            _ui.BeginInvoke((Action)Application.ExitThread);
            StopServer();
            try
            {
                // IOException is ignored, leaving the directory behind if files are still in use.
                Directory.Delete(Dir, true);
            }
            catch (IOException)
            {
            }
        }

        static int FreePort()
        {
            // Port 0 lets the operating system choose a free port. The listener is stopped so that
            // the server can bind the same port afterwards.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static string FindRepoRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up one directory at a time; Path.GetDirectoryName gives null past the root,
            // which ends the loop.
            while (dir != null && !File.Exists(Path.Combine(dir, "TelveZa.sln")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }
}
