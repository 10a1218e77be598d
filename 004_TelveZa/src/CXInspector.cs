namespace TelveZa
{
  using System;
  using Outlook = Microsoft.Office.Interop.Outlook;
  using Office = Microsoft.Office.Core;
  using System.Runtime.InteropServices;
  using Microsoft.Office.Tools.Outlook;
  using Microsoft.VisualStudio.Tools.Applications.Runtime;


  internal partial class CXInspector
  {

    #region CONSTANTS
    // ***** FLAGS ******
    private const long CONST_FLAG_MSGSAVED = 1;
    /// <summary>
    /// Each flag is a distinct power of two so flags can be OR-ed into InspectorFlags and tested
    /// one at a time.
    /// </summary>
    private const long CONST_FLAG_ITEMCLOSED = 2;
    private const long CONST_FLAG_SENDREPLY = 4;
    private const long CONST_FLAG_SENDFORWARD = 8;
    private const long CONST_FLAG_MSGSENT = 16;
    private const long CONST_FLAG_CHANGESSAVED = 32;
    private const long CONST_FLAG_MSGMODIFIED = 64;

    // ***** MESSAGE ACTIONS ******
    private const int CONST_MESSAGE_SUBTYPE_REPLY = 1;
    /// <summary>
    /// An action value of 0 means neither reply nor forward.
    /// </summary>
    private const int CONST_MESSAGE_SUBTYPE_FORWARD = 2;
    #endregion


    #region VARIABLES: Private
    // ***** PRIVATE ******


    /// <summary>
    /// The interntal inspector
    /// </summary>
    private Outlook.Inspector _insp;

    /// <summary>
    /// The appointment item
    /// </summary>
    public Outlook.AppointmentItem g_appointmentItem;

    /// <summary>
    /// The contact item
    /// </summary>
    public Outlook.ContactItem g_contactItem;

    /// <summary>
    /// The dist list item
    /// </summary>
    public Outlook.DistListItem g_distListItem;


    /// <summary>
    /// The document item
    /// </summary>
    public Outlook.DocumentItem g_documentItem;

    /// <summary>
    /// The journal item
    /// </summary>
    public Outlook.JournalItem g_journalItem;

    /// <summary>
    /// The mail item
    /// </summary>
    public Outlook.MailItem g_mailItem;


    /// <summary>
    /// The meeting item
    /// </summary>
    public Outlook.MeetingItem g_meetingItem;

    /// <summary>
    /// The post item
    /// </summary>
    public Outlook.PostItem g_postItem;


    /// <summary>
    /// The remote item
    /// </summary>
    public Outlook.RemoteItem g_remoteItem;


    /// <summary>
    /// The report item
    /// </summary>
    public Outlook.ReportItem g_reportItem;


    /// <summary>
    /// The task item
    /// </summary>
    public Outlook.TaskItem g_taskItem;

    /// <summary>
    /// The task request item
    /// </summary>
    public Outlook.TaskRequestItem g_taskRequestItem;

    /// <summary>
    /// The task request accept item
    /// </summary>
    public Outlook.TaskRequestAcceptItem g_taskRequestAcceptItem;

    /// <summary>
    /// The task request decline item
    /// </summary>
    public Outlook.TaskRequestDeclineItem g_taskRequestDeclineItem;

    /// <summary>
    /// The task request update item
    /// </summary>
    public Outlook.TaskRequestUpdateItem g_taskRequestUpdateItem;

    /// <summary>
    /// The note item
    /// </summary>
    public Outlook.NoteItem g_noteItem;


    /// <summary>
    /// The fields below are specifically for PAM
    /// </summary>
    private long _inspectorID;

    /// <summary>
    /// Specifies if the internal item was closed
    /// </summary>
    private bool _closeCalled;

    /// <summary>
    /// Specifies if changes in a document were saved
    /// </summary>
    private bool _wasSave;

    /// <summary>
    /// Was message close called already
    /// </summary>
    private bool _messageCloseAlreadyCalled;

    /// <summary>
    /// Type of inspector
    /// </summary>
    private string _inspectorType;

    /// <summary>
    /// Flags associated with this inspector - see constants
    /// </summary>
    private long _inspectorFlags;

    /// <summary>
    /// A Class with custom variables
    /// </summary>
    private InspectorProps _customVariables;


    /// <summary>
    /// Reference to parent inspector
    /// </summary>
    private CXInspector _inspectorParent;

    /// <summary>
    /// The button save as
    /// </summary>
    public Office.CommandBarButton g_ButtonSaveAs;

    /// <summary>
    /// Info about the item
    /// </summary>
    private itemInfo _internalItemInfo;

    /// <summary>
    /// The subject of the internal item - used for comparison on forwards
    /// </summary>
    private string _subject;

    /// <summary>
    /// The received date of the item - used for comparison on forwards
    /// </summary>
    private DateTime _receivedDate;

    # endregion


    #region PROPERTIES: Public
    // ***** PUBLIC ******
    /// <summary>
    /// Gets or sets the insp.
    /// </summary>
    /// <value>The insp.</value>
    public Outlook.Inspector Insp
    {
      get { return this._insp; }
      set { this._insp = value; }
    }


    /// <summary>
    /// Identifer of this inspector when multiple instances seen
    /// </summary>
    /// <value>The identifier of the inspector.</value>
    public long InspectorID
    {
      get { return this._inspectorID; }
      set { this._inspectorID = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether internal item was CLOSED.
    /// </summary>
    /// <value><c>true</c> if [close called]; otherwise, <c>false</c>.</value>
    public bool CloseCalled
    {
      get { return this._closeCalled; }
      set { this._closeCalled = value; }
    }


    /// <summary>
    /// Gets or sets a value indicating whether document was MODIFIED.
    /// </summary>
    /// <value><c>true</c> if [was save]; otherwise, <c>false</c>.</value>
    public bool WasSave
    {
      get { return this._wasSave; }
      set { this._wasSave = value; }
    }


    /// <summary>
    /// Gets or sets a value indicating whether method On Message Close was called.
    /// </summary>
    /// <value><c>true</c> if [message close already called]; otherwise, <c>false</c>.</value>
    public bool MessageCloseAlreadyCalled
    {
      get { return this._messageCloseAlreadyCalled; }
      set { this._messageCloseAlreadyCalled = value; }
    }


    /// <summary>
    /// What item started this
    /// </summary>
    /// <value>The type of the inspector.</value>
    public string InspectorType
    {
      get { return this._inspectorType; }
      set { this._inspectorType = value; }
    }

    /// <summary>
    /// Some flags ....
    /// </summary>
    /// <value>The inspector flags.</value>
    public long InspectorFlags
    {
      get { return this._inspectorFlags; }
      set { this._inspectorFlags = value; }
    }

    /// <summary>
    /// A class which is holding some useful info
    /// </summary>
    /// <value>The custom variables.</value>
    public InspectorProps CustomVariables
    {
      get { return this._customVariables; }
      set { this._customVariables = value; }
    }

    /// <summary>
    /// The inspector parent of this one (used for version control)
    /// </summary>
    /// <value>The inspector parent.</value>
    public CXInspector InspectorParent
    {
      get { return this._inspectorParent; }
      set { this._inspectorParent = value; }
    }

    /// <summary>
    /// Stuff about this document
    /// </summary>
    /// <value>The internal item info.</value>
    public itemInfo InternalItemInfo
    {
      get { return this._internalItemInfo; }
      set { this._internalItemInfo = value; }
    }

    /// <summary>
    /// The subject of the internal item - used for comparison on forwards
    /// </summary>
    /// <value>The subject.</value>
    public string Subject
    {
      get { return this._subject; }
      set { this._subject = value; }
    }

    /// <summary>
    /// when this internal item was received - used for comparison on forwards
    /// </summary>
    /// <value>The received date.</value>
    public DateTime ReceivedDate
    {
      get { return this._receivedDate; }
      set { this._receivedDate = value; }
    }

    #endregion


    #region INSPECTOR EVENTS
    /// <summary>
    /// Handles the Deactivate event of the inspector.
    /// </summary>
    private void Insp_Deactivate()
    {
      Logging.DebugMessage("[" + this._inspectorID + "] Special inspector was deactivated. Type = " + this._inspectorType, Logging.MsgTypes.msgDebug, "CXInspector.InspectorDeactivate");

      // Logging only; deactivation changes no state.
      if (this._closeCalled)
      {
        Logging.DebugMessage("[" + this._inspectorID + "] The item inside was closed", Logging.MsgTypes.msgDebug, "CXInspector.InspectorDeactivate");
      }
    }

    /// <summary>
    /// Handles the Click event of the g_ButtonSaveAs control.
    /// </summary>
    /// <param name="Ctrl">The button.</param>
    /// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
    private void g_ButtonSaveAs_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
    {
      // Only records that Save As was pressed. It throws if CustomVariables was never set.
      this._customVariables.IsSaveAsPressed = true;
    }
    #endregion


    #region DESTRUCTOR
    // ***** DESTRUCTOR ******
    /// <summary>
    /// Finalizes an instance of the <see cref="CXInspector"/> class.
    /// </summary>
    ~CXInspector()
    {
      // these seem to be not properly fired - manually set the flags
      this._closeCalled = true;

      // This runs on the finalizer thread. It only drops references and makes no COM calls.
      this._inspectorType = null;
      this._inspectorFlags = 0;
      this._customVariables = null;
      this._inspectorParent = null;

      this.g_appointmentItem = null;

      this.g_contactItem = null;

      this.g_distListItem = null;

      this.g_documentItem = null;

      this.g_journalItem = null;

      this.g_meetingItem = null;

      this.g_mailItem = null;

      this.g_postItem = null;

      this.g_remoteItem = null;


      this.g_reportItem = null;


      this.g_taskItem = null;

      this.g_taskRequestItem = null;

      this.g_taskRequestAcceptItem = null;

      this.g_taskRequestDeclineItem = null;

      this.g_taskRequestUpdateItem = null;
    }
    #endregion


    #region EVENTS
    /// <summary>
    /// Handles the AttachmentAdd event of the g_taskRequestUpdateItem control.
    /// </summary>
    /// <param name="Attachment">The attachment.</param>
    private void g_taskRequestUpdateItem_AttachmentAdd(Outlook.Attachment Attachment)
    {
      // The item event handlers all pass the event on unchanged to the shared handlers with this
      // inspector as context. Forward and Close are the exceptions and are handled in this class.
      XInspectorEventHandlers.OnAttachmentAdd(this, Attachment);
    }

    /// <summary>
    /// Handles the PropertyChange event of the g_taskRequestUpdateItem control.
    /// </summary>
    /// <param name="Name">The name.</param>
    private void g_taskRequestUpdateItem_PropertyChange(string Name)
    {
      XInspectorEventHandlers.OnPropertyChange(this, Name);
    }

    /// <summary>
    /// Handles the Write event of the g_taskRequestUpdateItem control.
    /// </summary>
    /// <param name="Cancel">if set to <c>true</c> [cancel].</param>
    private void g_taskRequestUpdateItem_Write(ref bool Cancel)
    {
      XInspectorEventHandlers.OnWrite(this, ref Cancel);
    }

    /// <summary>
    /// Handles the Send event of the _taskRequestUpdateItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _taskRequestUpdateItemEvents_Send(ref bool Cancel)
    {
      XInspectorEventHandlers.OnSend(this, Cancel);
    }

    /// <summary>
    /// Handles the ReplyAll event of the _taskRequestUpdateItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _taskRequestUpdateItemEvents_ReplyAll(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReplyAll(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Reply event of the _taskRequestUpdateItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _taskRequestUpdateItemEvents_Reply(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReply(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Forward event of the _taskRequestUpdateItemEvents control.
    /// </summary>
    /// <param name="Forward">The forward.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _taskRequestUpdateItemEvents_Forward(object Forward, ref bool Cancel)
    {
      this.OnForward(Forward, Cancel);
    }

    /// <summary>
    /// Handles the Close event of the _taskRequestUpdateItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _taskRequestUpdateItemEvents_Close(ref bool Cancel)
    {
      this.OnClose(ref Cancel);
    }

    /// <summary>
    /// Handles the AttachmentAdd event of the g_taskRequestDeclineItem control.
    /// </summary>
    /// <param name="Attachment">The attachment.</param>
    private void g_taskRequestDeclineItem_AttachmentAdd(Outlook.Attachment Attachment)
    {
      XInspectorEventHandlers.OnAttachmentAdd(this, Attachment);
    }

    /// <summary>
    /// Handles the PropertyChange event of the g_taskRequestDeclineItem control.
    /// </summary>
    /// <param name="Name">The name.</param>
    private void g_taskRequestDeclineItem_PropertyChange(string Name)
    {
      XInspectorEventHandlers.OnPropertyChange(this, Name);
    }

    /// <summary>
    /// Handles the Write event of the g_taskRequestDeclineItem control.
    /// </summary>
    /// <param name="Cancel">if set to <c>true</c> [cancel].</param>
    private void g_taskRequestDeclineItem_Write(ref bool Cancel)
    {
      XInspectorEventHandlers.OnWrite(this, ref Cancel);
    }

    /// <summary>
    /// Handles the Send event of the _taskRequestDeclineItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _taskRequestDeclineItemEvents_Send(ref bool Cancel)
    {
      XInspectorEventHandlers.OnSend(this, Cancel);
    }

    /// <summary>
    /// Handles the ReplyAll event of the _taskRequestDeclineItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _taskRequestDeclineItemEvents_ReplyAll(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReplyAll(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Reply event of the _taskRequestDeclineItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _taskRequestDeclineItemEvents_Reply(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReply(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Forward event of the _taskRequestDeclineItemEvents control.
    /// </summary>
    /// <param name="Forward">The forward.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _taskRequestDeclineItemEvents_Forward(object Forward, ref bool Cancel)
    {
      this.OnForward(Forward, Cancel);
    }

    /// <summary>
    /// Handles the Close event of the _taskRequestDeclineItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _taskRequestDeclineItemEvents_Close(ref bool Cancel)
    {
      this.OnClose(ref Cancel);
    }

    /// <summary>
    /// Handles the AttachmentAdd event of the g_taskRequestAcceptItem control.
    /// </summary>
    /// <param name="Attachment">The attachment.</param>
    private void g_taskRequestAcceptItem_AttachmentAdd(Outlook.Attachment Attachment)
    {
      XInspectorEventHandlers.OnAttachmentAdd(this, Attachment);
    }

    /// <summary>
    /// Handles the PropertyChange event of the g_taskRequestAcceptItem control.
    /// </summary>
    /// <param name="Name">The name.</param>
    private void g_taskRequestAcceptItem_PropertyChange(string Name)
    {
      XInspectorEventHandlers.OnPropertyChange(this, Name);
    }

    /// <summary>
    /// Handles the Write event of the g_taskRequestAcceptItem control.
    /// </summary>
    /// <param name="Cancel">if set to <c>true</c> [cancel].</param>
    private void g_taskRequestAcceptItem_Write(ref bool Cancel)
    {
      XInspectorEventHandlers.OnWrite(this, ref Cancel);
    }

    /// <summary>
    /// Handles the Send event of the _taskRequestAcceptItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _taskRequestAcceptItemEvents_Send(ref bool Cancel)
    {
      XInspectorEventHandlers.OnSend(this, Cancel);
    }

    /// <summary>
    /// Handles the ReplyAll event of the _taskRequestAcceptItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _taskRequestAcceptItemEvents_ReplyAll(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReplyAll(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Reply event of the _taskRequestAcceptItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _taskRequestAcceptItemEvents_Reply(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReply(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Forward event of the _taskRequestAcceptItemEvents control.
    /// </summary>
    /// <param name="Forward">The forward.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _taskRequestAcceptItemEvents_Forward(object Forward, ref bool Cancel)
    {
      this.OnForward(Forward, Cancel);
    }

    /// <summary>
    /// Handles the Close event of the _taskRequestAcceptItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _taskRequestAcceptItemEvents_Close(ref bool Cancel)
    {
      this.OnClose(ref Cancel);
    }

    /// <summary>
    /// Handles the AttachmentAdd event of the g_taskRequestItem control.
    /// </summary>
    /// <param name="Attachment">The attachment.</param>
    private void g_taskRequestItem_AttachmentAdd(Outlook.Attachment Attachment)
    {
      XInspectorEventHandlers.OnAttachmentAdd(this, Attachment);
    }

    /// <summary>
    /// Handles the PropertyChange event of the g_taskRequestItem control.
    /// </summary>
    /// <param name="Name">The name.</param>
    private void g_taskRequestItem_PropertyChange(string Name)
    {
      XInspectorEventHandlers.OnPropertyChange(this, Name);
    }

    /// <summary>
    /// Handles the Write event of the g_taskRequestItem control.
    /// </summary>
    /// <param name="Cancel">if set to <c>true</c> [cancel].</param>
    private void g_taskRequestItem_Write(ref bool Cancel)
    {
      XInspectorEventHandlers.OnWrite(this, ref Cancel);
    }

    /// <summary>
    /// Handles the Send event of the _taskRequestItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _taskRequestItemEvents_Send(ref bool Cancel)
    {
      XInspectorEventHandlers.OnSend(this, Cancel);
    }

    /// <summary>
    /// Handles the ReplyAll event of the _taskRequestItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _taskRequestItemEvents_ReplyAll(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReplyAll(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Reply event of the _taskRequestItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _taskRequestItemEvents_Reply(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReply(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Forward event of the _taskRequestItemEvents control.
    /// </summary>
    /// <param name="Forward">The forward.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _taskRequestItemEvents_Forward(object Forward, ref bool Cancel)
    {
      this.OnForward(Forward, Cancel);
    }

    /// <summary>
    /// Handles the Close event of the _taskRequestItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _taskRequestItemEvents_Close(ref bool Cancel)
    {
      this.OnClose(ref Cancel);
    }

    /// <summary>
    /// Handles the AttachmentAdd event of the g_taskItem control.
    /// </summary>
    /// <param name="Attachment">The attachment.</param>
    private void g_taskItem_AttachmentAdd(Outlook.Attachment Attachment)
    {
      XInspectorEventHandlers.OnAttachmentAdd(this, Attachment);
    }

    /// <summary>
    /// Handles the PropertyChange event of the g_taskItem control.
    /// </summary>
    /// <param name="Name">The name.</param>
    private void g_taskItem_PropertyChange(string Name)
    {
      XInspectorEventHandlers.OnPropertyChange(this, Name);
    }

    /// <summary>
    /// Handles the Write event of the g_taskItem control.
    /// </summary>
    /// <param name="Cancel">if set to <c>true</c> [cancel].</param>
    private void g_taskItem_Write(ref bool Cancel)
    {
      XInspectorEventHandlers.OnWrite(this, ref Cancel);
    }

    /// <summary>
    /// Handles the Close event of the _taskItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _taskItemEvents_Close(ref bool Cancel)
    {
      this.OnClose(ref Cancel);
    }

    /// <summary>
    /// Handles the Forward event of the _taskItemEvents control.
    /// </summary>
    /// <param name="Forward">The forward.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _taskItemEvents_Forward(object Forward, ref bool Cancel)
    {
      this.OnForward(Forward, Cancel);
    }

    /// <summary>
    /// Handles the Reply event of the _taskItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _taskItemEvents_Reply(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReply(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the ReplyAll event of the _taskItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _taskItemEvents_ReplyAll(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReplyAll (this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Send event of the _taskItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _taskItemEvents_Send(ref bool Cancel)
    {
      XInspectorEventHandlers.OnSend (this, Cancel);
    }

    /// <summary>
    /// Handles the AttachmentAdd event of the g_reportItem control.
    /// </summary>
    /// <param name="Attachment">The attachment.</param>
    private void g_reportItem_AttachmentAdd(Outlook.Attachment Attachment)
    {
      XInspectorEventHandlers.OnAttachmentAdd(this, Attachment);
    }

    /// <summary>
    /// Handles the PropertyChange event of the g_reportItem control.
    /// </summary>
    /// <param name="Name">The name.</param>
    private void g_reportItem_PropertyChange(string Name)
    {
      XInspectorEventHandlers.OnPropertyChange(this, Name);
    }

    /// <summary>
    /// Handles the Write event of the g_reportItem control.
    /// </summary>
    /// <param name="Cancel">if set to <c>true</c> [cancel].</param>
    private void g_reportItem_Write(ref bool Cancel)
    {
      XInspectorEventHandlers.OnWrite(this, ref Cancel);
    }

    /// <summary>
    /// Handles the Send event of the _reportItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _reportItemEvents_Send(ref bool Cancel)
    {
      XInspectorEventHandlers.OnSend(this, Cancel);
    }

    /// <summary>
    /// Handles the ReplyAll event of the _reportItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _reportItemEvents_ReplyAll(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReplyAll(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Reply event of the _reportItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _reportItemEvents_Reply(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReply(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Forward event of the _reportItemEvents control.
    /// </summary>
    /// <param name="Forward">The forward.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _reportItemEvents_Forward(object Forward, ref bool Cancel)
    {
      this.OnForward(Forward, Cancel);
    }

    /// <summary>
    /// Handles the Close event of the _reportItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _reportItemEvents_Close(ref bool Cancel)
    {
      this.OnClose(ref Cancel);
    }

    /// <summary>
    /// Handles the AttachmentAdd event of the g_remoteItem control.
    /// </summary>
    /// <param name="Attachment">The attachment.</param>
    private void g_remoteItem_AttachmentAdd(Outlook.Attachment Attachment)
    {
      XInspectorEventHandlers.OnAttachmentAdd(this, Attachment);
    }

    /// <summary>
    /// Handles the PropertyChange event of the g_remoteItem control.
    /// </summary>
    /// <param name="Name">The name.</param>
    private void g_remoteItem_PropertyChange(string Name)
    {
      XInspectorEventHandlers.OnPropertyChange(this, Name);
    }

    /// <summary>
    /// Handles the Write event of the g_remoteItem control.
    /// </summary>
    /// <param name="Cancel">if set to <c>true</c> [cancel].</param>
    private void g_remoteItem_Write(ref bool Cancel)
    {
      XInspectorEventHandlers.OnWrite(this, ref Cancel);
    }

    /// <summary>
    /// Handles the Send event of the _remoteItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _remoteItemEvents_Send(ref bool Cancel)
    {
      XInspectorEventHandlers.OnSend(this, Cancel);
    }

    /// <summary>
    /// Handles the ReplyAll event of the _remoteItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _remoteItemEvents_ReplyAll(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReplyAll(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Reply event of the _remoteItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _remoteItemEvents_Reply(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReply(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Forward event of the _remoteItemEvents control.
    /// </summary>
    /// <param name="Forward">The forward.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _remoteItemEvents_Forward(object Forward, ref bool Cancel)
    {
      this.OnForward(Forward, Cancel);
    }

    /// <summary>
    /// Handles the Close event of the _remoteItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _remoteItemEvents_Close(ref bool Cancel)
    {
      this.OnClose(ref Cancel);
    }


    /// <summary>
    /// Handles the AttachmentAdd event of the g_postItem control.
    /// </summary>
    /// <param name="Attachment">The attachment.</param>
    private void g_postItem_AttachmentAdd(Outlook.Attachment Attachment)
    {
      XInspectorEventHandlers.OnAttachmentAdd(this, Attachment);
    }

    /// <summary>
    /// Handles the PropertyChange event of the g_postItem control.
    /// </summary>
    /// <param name="Name">The name.</param>
    private void g_postItem_PropertyChange(string Name)
    {
      XInspectorEventHandlers.OnPropertyChange(this, Name);
    }

    /// <summary>
    /// Handles the Write event of the g_postItem control.
    /// </summary>
    /// <param name="Cancel">if set to <c>true</c> [cancel].</param>
    private void g_postItem_Write(ref bool Cancel)
    {
      XInspectorEventHandlers.OnWrite(this, ref Cancel);
    }

    /// <summary>
    /// Handles the Send event of the _postItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _postItemEvents_Send(ref bool Cancel)
    {
      XInspectorEventHandlers.OnSend(this, Cancel);
    }

    /// <summary>
    /// Handles the ReplyAll event of the _postItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _postItemEvents_ReplyAll(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReplyAll(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Reply event of the _postItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _postItemEvents_Reply(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReply(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Forward event of the _postItemEvents control.
    /// </summary>
    /// <param name="Forward">The forward.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _postItemEvents_Forward(object Forward, ref bool Cancel)
    {
      this.OnForward(Forward, Cancel);
    }

    /// <summary>
    /// Handles the Close event of the _postItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _postItemEvents_Close(ref bool Cancel)
    {
      this.OnClose(ref Cancel);
    }

    /// <summary>
    /// Handles the Send event of the _noteItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _noteItemEvents_Send(ref bool Cancel)
    {
      XInspectorEventHandlers.OnSend(this, Cancel);
    }

    /// <summary>
    /// Handles the ReplyAll event of the _noteItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _noteItemEvents_ReplyAll(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReplyAll(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Reply event of the _noteItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _noteItemEvents_Reply(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReply(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Forward event of the _noteItemEvents control.
    /// </summary>
    /// <param name="Forward">The forward.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _noteItemEvents_Forward(object Forward, ref bool Cancel)
    {
      this.OnForward(Forward, Cancel);
    }

    /// <summary>
    /// Handles the Close event of the _noteItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _noteItemEvents_Close(ref bool Cancel)
    {
      this.OnClose(ref Cancel);
    }


    /// <summary>
    /// Handles the AttachmentAdd event of the g_meetingItem control.
    /// </summary>
    /// <param name="Attachment">The attachment.</param>
    private void g_meetingItem_AttachmentAdd(Outlook.Attachment Attachment)
    {
      XInspectorEventHandlers.OnAttachmentAdd(this, Attachment);
    }

    /// <summary>
    /// Handles the PropertyChange event of the g_meetingItem control.
    /// </summary>
    /// <param name="Name">The name.</param>
    private void g_meetingItem_PropertyChange(string Name)
    {
      XInspectorEventHandlers.OnPropertyChange(this, Name);
    }

    /// <summary>
    /// Handles the Write event of the g_meetingItem control.
    /// </summary>
    /// <param name="Cancel">if set to <c>true</c> [cancel].</param>
    private void g_meetingItem_Write(ref bool Cancel)
    {
      XInspectorEventHandlers.OnWrite(this, ref Cancel);
    }

    /// <summary>
    /// Handles the Send event of the _meetingItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _meetingItemEvents_Send(ref bool Cancel)
    {
      XInspectorEventHandlers.OnSend(this, Cancel);
    }

    /// <summary>
    /// Handles the ReplyAll event of the _meetingItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _meetingItemEvents_ReplyAll(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReplyAll(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Reply event of the _meetingItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _meetingItemEvents_Reply(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReply(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Forward event of the _meetingItemEvents control.
    /// </summary>
    /// <param name="Forward">The forward.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _meetingItemEvents_Forward(object Forward, ref bool Cancel)
    {
      this.OnForward(Forward, Cancel);
    }

    /// <summary>
    /// Handles the Close event of the _meetingItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _meetingItemEvents_Close(ref bool Cancel)
    {
      this.OnClose(ref Cancel);
    }


    /// <summary>
    /// Handles the AttachmentAdd event of the g_journalItem control.
    /// </summary>
    /// <param name="Attachment">The attachment.</param>
    private void g_journalItem_AttachmentAdd(Outlook.Attachment Attachment)
    {
      XInspectorEventHandlers.OnAttachmentAdd(this, Attachment);
    }

    /// <summary>
    /// Handles the PropertyChange event of the g_journalItem control.
    /// </summary>
    /// <param name="Name">The name.</param>
    private void g_journalItem_PropertyChange(string Name)
    {
      XInspectorEventHandlers.OnPropertyChange(this, Name);
    }

    /// <summary>
    /// Handles the Write event of the g_journalItem control.
    /// </summary>
    /// <param name="Cancel">if set to <c>true</c> [cancel].</param>
    private void g_journalItem_Write(ref bool Cancel)
    {
      XInspectorEventHandlers.OnWrite(this, ref Cancel);
    }

    /// <summary>
    /// Handles the Send event of the _journalItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _journalItemEvents_Send(ref bool Cancel)
    {
      XInspectorEventHandlers.OnSend(this, Cancel);
    }

    /// <summary>
    /// Handles the ReplyAll event of the _journalItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _journalItemEvents_ReplyAll(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReplyAll(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Reply event of the _journalItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _journalItemEvents_Reply(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReply(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Forward event of the _journalItemEvents control.
    /// </summary>
    /// <param name="Forward">The forward.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _journalItemEvents_Forward(object Forward, ref bool Cancel)
    {
      this.OnForward(Forward, Cancel);
    }

    /// <summary>
    /// Handles the Close event of the _journalItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _journalItemEvents_Close(ref bool Cancel)
    {
      this.OnClose(ref Cancel);
    }

    /// <summary>
    /// Handles the AttachmentAdd event of the g_documentItem control.
    /// </summary>
    /// <param name="Attachment">The attachment.</param>
    private void g_documentItem_AttachmentAdd(Outlook.Attachment Attachment)
    {
      XInspectorEventHandlers.OnAttachmentAdd(this, Attachment);
    }

    /// <summary>
    /// Handles the PropertyChange event of the g_documentItem control.
    /// </summary>
    /// <param name="Name">The name.</param>
    private void g_documentItem_PropertyChange(string Name)
    {
      XInspectorEventHandlers.OnPropertyChange(this, Name);
    }

    /// <summary>
    /// Handles the Write event of the g_documentItem control.
    /// </summary>
    /// <param name="Cancel">if set to <c>true</c> [cancel].</param>
    private void g_documentItem_Write(ref bool Cancel)
    {
      XInspectorEventHandlers.OnWrite(this, ref Cancel);
    }

    /// <summary>
    /// Handles the Send event of the _documentItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _documentItemEvents_Send(ref bool Cancel)
    {
      XInspectorEventHandlers.OnSend(this, Cancel);
    }

    /// <summary>
    /// Handles the ReplyAll event of the _documentItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _documentItemEvents_ReplyAll(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReplyAll(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Reply event of the _documentItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _documentItemEvents_Reply(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReply(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Forward event of the _documentItemEvents control.
    /// </summary>
    /// <param name="Forward">The forward.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _documentItemEvents_Forward(object Forward, ref bool Cancel)
    {
      this.OnForward(Forward, Cancel);
    }

    /// <summary>
    /// Handles the Close event of the _documentItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _documentItemEvents_Close(ref bool Cancel)
    {
      this.OnClose(ref Cancel);
    }


    /// <summary>
    /// Handles the AttachmentAdd event of the g_distListItem control.
    /// </summary>
    /// <param name="Attachment">The attachment.</param>
    private void g_distListItem_AttachmentAdd(Outlook.Attachment Attachment)
    {
      XInspectorEventHandlers.OnAttachmentAdd(this, Attachment);
    }

    /// <summary>
    /// Handles the PropertyChange event of the g_distListItem control.
    /// </summary>
    /// <param name="Name">The name.</param>
    private void g_distListItem_PropertyChange(string Name)
    {
      XInspectorEventHandlers.OnPropertyChange(this, Name);
    }

    /// <summary>
    /// Handles the Write event of the g_distListItem control.
    /// </summary>
    /// <param name="Cancel">if set to <c>true</c> [cancel].</param>
    private void g_distListItem_Write(ref bool Cancel)
    {
      XInspectorEventHandlers.OnWrite(this, ref Cancel);
    }

    /// <summary>
    /// Handles the Send event of the _distListItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _distListItemEvents_Send(ref bool Cancel)
    {
      XInspectorEventHandlers.OnSend(this, Cancel);
    }

    /// <summary>
    /// Handles the ReplyAll event of the _distListItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _distListItemEvents_ReplyAll(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReplyAll(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Reply event of the _distListItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _distListItemEvents_Reply(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReply(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Forward event of the _distListItemEvents control.
    /// </summary>
    /// <param name="Forward">The forward.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _distListItemEvents_Forward(object Forward, ref bool Cancel)
    {
      this.OnForward(Forward, Cancel);
    }

    /// <summary>
    /// Handles the Close event of the _distListItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _distListItemEvents_Close(ref bool Cancel)
    {
      this.OnClose(ref Cancel);
    }


    /// <summary>
    /// Handles the AttachmentAdd event of the g_contactItem control.
    /// </summary>
    /// <param name="Attachment">The attachment.</param>
    private void g_contactItem_AttachmentAdd(Outlook.Attachment Attachment)
    {
      XInspectorEventHandlers.OnAttachmentAdd(this, Attachment);
    }

    /// <summary>
    /// Handles the PropertyChange event of the g_contactItem control.
    /// </summary>
    /// <param name="Name">The name.</param>
    private void g_contactItem_PropertyChange(string Name)
    {
      XInspectorEventHandlers.OnPropertyChange(this, Name);
    }

    /// <summary>
    /// Handles the Write event of the g_contactItem control.
    /// </summary>
    /// <param name="Cancel">if set to <c>true</c> [cancel].</param>
    private void g_contactItem_Write(ref bool Cancel)
    {
      XInspectorEventHandlers.OnWrite(this, ref Cancel);
    }

    /// <summary>
    /// Handles the Close event of the _contactItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _contactItemEvents_Close(ref bool Cancel)
    {
      this.OnClose(ref Cancel);
    }

    /// <summary>
    /// Handles the Forward event of the _contactItemEvents control.
    /// </summary>
    /// <param name="Forward">The forward.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _contactItemEvents_Forward(object Forward, ref bool Cancel)
    {
      this.OnForward(Forward, Cancel);
    }

    /// <summary>
    /// Handles the Reply event of the _contactItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _contactItemEvents_Reply(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReply(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the ReplyAll event of the _contactItemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _contactItemEvents_ReplyAll(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReplyAll(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Send event of the _contactItemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _contactItemEvents_Send(ref bool Cancel)
    {
      XInspectorEventHandlers.OnSend(this, Cancel);
    }

    /// <summary>
    /// Handles the AttachmentAdd event of the g_appointmentItem control.
    /// </summary>
    /// <param name="Attachment">The attachment.</param>
    private void g_appointmentItem_AttachmentAdd(Outlook.Attachment Attachment)
    {
      XInspectorEventHandlers.OnAttachmentAdd(this, Attachment);
    }

    /// <summary>
    /// Handles the PropertyChange event of the g_appointmentItem control.
    /// </summary>
    /// <param name="Name">The name.</param>
    private void g_appointmentItem_PropertyChange(string Name)
    {
      XInspectorEventHandlers.OnPropertyChange(this, Name);
    }

    /// <summary>
    /// Handles the Write event of the g_appointmentItem control.
    /// </summary>
    /// <param name="Cancel">if set to <c>true</c> [cancel].</param>
    private void g_appointmentItem_Write(ref bool Cancel)
    {
      XInspectorEventHandlers.OnWrite(this, ref Cancel);
    }

    /// <summary>
    /// Handles the Close event of the _appointmentitemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _appointmentitemEvents_Close(ref bool Cancel)
    {
      this.OnClose(ref Cancel);
    }

    /// <summary>
    /// Handles the Forward event of the _appointmentitemEvents control.
    /// </summary>
    /// <param name="Forward">The forward.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _appointmentitemEvents_Forward(object Forward, ref bool Cancel)
    {
      this.OnForward(Forward, Cancel);
    }

    /// <summary>
    /// Handles the Reply event of the _appointmentitemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _appointmentitemEvents_Reply(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReply(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the ReplyAll event of the _appointmentitemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _appointmentitemEvents_ReplyAll(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReplyAll(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Send event of the _appointmentitemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _appointmentitemEvents_Send(ref bool Cancel)
    {
      XInspectorEventHandlers.OnSend(this, Cancel);
    }

    /// <summary>
    /// Handles the AttachmentAdd event of the g_mailItem control.
    /// </summary>
    /// <param name="Attachment">The attachment.</param>
    private void g_mailItem_AttachmentAdd(Outlook.Attachment Attachment)
    {
      XInspectorEventHandlers.OnAttachmentAdd(this, Attachment);
    }

    /// <summary>
    /// Handles the Close event of the _itemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _itemEvents_Close(ref bool Cancel)
    {
      // Close events from every item type go to OnClose, with Cancel passed by reference.
      this.OnClose(ref Cancel);
    }

    /// <summary>
    /// Handles the Forward event of the _itemEvents control.
    /// </summary>
    /// <param name="Forward">The forward.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _itemEvents_Forward(object Forward, ref bool Cancel)
    {
      this.OnForward(Forward, Cancel);
    }

    /// <summary>
    /// Handles the PropertyChange event of the g_mailItem control.
    /// </summary>
    /// <param name="Name">The name.</param>
    private void g_mailItem_PropertyChange(string Name)
    {
      XInspectorEventHandlers.OnPropertyChange(this, Name);
    }

    /// <summary>
    /// Handles the Reply event of the _itemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _itemEvents_Reply(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReply(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the ReplyAll event of the _itemEvents control.
    /// </summary>
    /// <param name="Response">The response.</param>
    /// <param name="Cancel">Cancel value</param>
    private void _itemEvents_ReplyAll(object Response, ref bool Cancel)
    {
      XInspectorEventHandlers.OnReplyAll(this, Response, Cancel);
    }

    /// <summary>
    /// Handles the Send event of the _itemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _itemEvents_Send(ref bool Cancel)
    {
      XInspectorEventHandlers.OnSend(this, Cancel);
    }

    /// <summary>
    /// Handles the Write event of the g_mailItem control.
    /// </summary>
    /// <param name="Cancel">if set to <c>true</c> [cancel].</param>
    private void g_mailItem_Write(ref bool Cancel)
    {
      XInspectorEventHandlers.OnWrite(this, ref Cancel);
    }

    /// <summary>
    /// Handles the Open event of the _itemEvents control.
    /// </summary>
    /// <param name="Cancel">Cancel value</param>
    private void _itemEvents_Open(ref bool Cancel)
    {
    }

    # endregion


    #region METHODS

    /// <summary>
    /// Determines whether this instance is task.
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if this instance is task; otherwise, <c>false</c>.
    /// </returns>
    public bool IsTask()
    {
      // Returns true whenever g_taskItem is assigned, whatever other item fields hold. The other
      // Is methods work the same way for their own field.
      if (this.g_taskItem != null) {
          return true;
      }

      return false;
    }

    /// <summary>
    /// Determines whether this instance is appointment.
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if this instance is appointment; otherwise, <c>false</c>.
    /// </returns>
    public bool IsAppointment()
    {
      if (this.g_appointmentItem != null) {
          return true;
      }

      return false;
    }


    /// <summary>
    /// Determines whether this instance is a contact.
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if this instance is contact; otherwise, <c>false</c>.
    /// </returns>
    public bool IsContact()
    {
      if (this.g_contactItem != null) {
          return true;
      }

      return false;
    }


    /// <summary>
    /// Determines whether this instance is note.
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if this instance is note; otherwise, <c>false</c>.
    /// </returns>
    public bool IsNote()
    {
      if (this.g_noteItem != null) {
          return true;
      }

      return false;
    }

    /// <summary>
    /// Called when [forward].
    /// </summary>
    /// <param name="Forward">The forward.</param>
    /// <param name="Cancel">if set to <c>true</c> [cancel].</param>
    public void OnForward(object Forward, bool Cancel)
    {
      Outlook.MailItem fMail = null;

      try {
        Logging.DebugMessage("[" + this.InspectorID + "]", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnForward");

        // if regular inspector do nothing
        if (this.InspectorType == "REGULAR") {
            return;
        }

        // validate parent custom variables that it √ MESSAGE_DOCUMENT
        if (this.CustomVariables == null) {
            return;
        }

        // The child gets a new property object that shares only the shortcut entry and store ids
        // with this one. DOCID and the other fields keep their defaults.
        InspectorProps inspVars = new InspectorProps();
        inspVars.ShortcutENTRYID = this.CustomVariables.ShortcutENTRYID;
        inspVars.ShortcutStoreID = this.CustomVariables.ShortcutStoreID;

        // also set the special forward flag
        inspVars.SpecialMessageForChild = "FORWARD";

        // The forward is read as a mail item. If it is another type, fMail is null, reading its
        // Subject throws, and the catch below skips the SENDFORWARD flag.
        fMail = Forward as Outlook.MailItem;

        // The close-parent marker is used by exactly one forward and then cleared. A later forward
        // from the same window queues HASPARENT instead.
        if(this.CustomVariables.IsCloseParent) {
            // closeparent already set by the close event
            this.SetVariablesForNextNewInspector("CLOSEPARENT", 0, inspVars, null, fMail.Subject, fMail.ReceivedTime);
            this.CustomVariables.IsCloseParent = false;
        } else {
            this.SetVariablesForNextNewInspector("HASPARENT", 0, inspVars, null, fMail.Subject, fMail.ReceivedTime);
        }

        // set the flag for this inspector
        this.InspectorFlags |= CONST_FLAG_SENDFORWARD;
      } catch {
        // On any exception the forward is neither queued nor flagged, and only a warning is
        // logged.
        Logging.DebugMessage("Cannot set the flag!", Logging.MsgTypes.msgWarning, "XInspectorEventHandlers.OnForward");
      } finally {
        if (fMail != null && !object.ReferenceEquals(fMail, Forward) && Marshal.IsComObject(fMail)) {
            Marshal.ReleaseComObject(fMail);
        }

        fMail = null;

        // The forward object handed in by Outlook is released here, so this process must not touch
        // it after OnForward returns.
        if (Marshal.IsComObject(Forward))
          Marshal.ReleaseComObject(Forward);
        Forward = null;
      }
    }


    /// <summary>
    /// Sets the variables for next new inspector.
    /// </summary>
    /// <param name="inspType">Type of the insp.</param>
    /// <param name="inspFlags">The insp flags.</param>
    /// <param name="inspVars">The insp vars.</param>
    private void SetVariablesForNextNewInspector(string inspType, int inspFlags, InspectorProps inspVars, itemInfo oItemInfo, string mySubject, DateTime myReceived)
    {
      CInspectorInfo ci = null;


      try
      {
        // inspVars is dereferenced here, so a null inspVars ends in the catch and nothing is
        // queued.
        Logging.DebugMessage("Type = " + inspType + ", flags = " + inspFlags + " DOCID = " + inspVars.DOCID, Logging.MsgTypes.msgDebug, "XInspector.SetVariablesForNextNewInspector");

        // create a new class which holds the details
        ci = new CInspectorInfo();
        ci.CustomVariables = inspVars;
        ci.flag = inspFlags;
        // The new entry keeps a reference to this inspector, so this instance stays reachable as
        // long as the entry is in the queue.
        ci.InspectorParent = this;
        ci.InspectorType = inspType;
        ci.InternalItemInfo = oItemInfo;
        ci.Subject = mySubject;
        ci.ReceivedDate = myReceived;
        // add it to the queue
        if (GlobalStuff.mQueue == null)
        {
          GlobalStuff.mQueue = new System.Collections.Generic.List<CInspectorInfo>();
        }

        GlobalStuff.mQueue.Add(ci);
        Logging.DebugMessage("Added to collection " + ci.CustomVariables.DOCID, Logging.MsgTypes.msgDebug, "CInspectorQueue.Add");
      }
      catch (Exception ex)
      {
        Logging.DebugMessage("Error in function: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "CInspectorQueue.Add");
      }
      finally
      {
        // Clearing the local does not remove the entry; the queue still holds it.
        ci = null;
      }
    }



    /// <summary>
    /// Called when [close].
    /// </summary>
    /// <param name="Cancel">if set to <c>true</c> [cancel].</param>
    public void OnClose(ref bool Cancel)
    {
      try {
        Logging.DebugMessage("[" + this._inspectorID + "]", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnClose");

        // hmm the internal item was closed
        _closeCalled = true;
        // These are set before the type check, so every close marks the inspector as closed,
        // whatever the item type.
        _inspectorFlags |= CONST_FLAG_ITEMCLOSED;

        // Only task, appointment, contact and note windows are versioned from Close. Other item
        // types just get the closed flags.
        if (this.IsTask() || this.IsAppointment() || this.IsContact() || this.IsNote()) {
            // if document was saved
            if (this.WasSave == true) {
              // CHANGESSAVED must be set before OnMessageClose, which reads the flags to decide
              // whether anything changed.
              this.InspectorFlags |= CONST_FLAG_CHANGESSAVED;
              // The temporary MSG is written while the inspector is still open, because
              // OnMessageClose reads _insp.CurrentItem. Closing first would lose the item.
              OnMessageClose();
              // now close - if you don't close the special (new_temp) inspector will remain in the system
              this._insp.Close(Outlook.OlInspectorClose.olDiscard);
            }
        }
      } catch (Exception ex) {
        // Any failure is logged as a warning and swallowed, so the Outlook close goes on even if
        // versioning failed.
        Logging.DebugMessage("Cannot set the flag!" + Logging.FormatError(ex), Logging.MsgTypes.msgWarning, "XInspectorEventHandlers.OnClose");
      }
    }


    /// <summary>
    /// Called when [message close].
    /// </summary>
    public void OnMessageClose()
    {
      // This is public and may be reached other than from OnClose. The already-called flag is set
      // before any work, so it is true even if a later step throws.
      Logging.DebugMessage("[" + this._inspectorID + "] Closing PAM message", Logging.MsgTypes.msgDebug, "CXInspector.OnMessageClose");

      // avoid calling the method twice
      this._messageCloseAlreadyCalled = true;


      // File.GetLastWriteTime does not throw for a missing file; it returns a fixed earliest
      // value, so a missing MSG file never looks modified by time alone. A null or empty
      // MSGFilePath does throw here, before any flag is checked.
      bool FileModified = false;
      // first I have to test if the file was modified at all (for appointment duplicates)
      DateTime LastModif = System.IO.File.GetLastWriteTime(this._customVariables.MSGFilePath);
      // compare with the var
      DateTime initLastModif = this._customVariables.FileLastModification;

      Logging.DebugMessage("Original modification date = " + initLastModif, Logging.MsgTypes.msgDebug, "CXInspector.OnMessageClose");

      Logging.DebugMessage("New modification date = " + LastModif, Logging.MsgTypes.msgDebug, "CXInspector.OnMessageClose");

      // Only a write time strictly later than the one stored in FileLastModification counts as a
      // change, so an equal time (for example on an appointment copy) leaves FileModified false.
      if (LastModif > initLastModif)
      {
        FileModified = true;
        Logging.DebugMessage("The file was modified " + LastModif, Logging.MsgTypes.msgDebug, "CXInspector.OnMessageClose");

      }


      // For example "C:\x\doc.msg" gives the temporary file "C:\x\doc.msg.new" next to it.
      string msgFilePath = this._customVariables.MSGFilePath;

      // Each test masks out one bit of _inspectorFlags. For example flags 66 (2 | 64) give
      // MODIFIED true and SAVED false.
      bool c_SAVED = (this._inspectorFlags & CONST_FLAG_MSGSAVED) == CONST_FLAG_MSGSAVED;
      bool c_MODIFIED = (this._inspectorFlags & CONST_FLAG_MSGMODIFIED) == CONST_FLAG_MSGMODIFIED;
      bool c_TEMPMODIFIED = (this._inspectorFlags & CONST_FLAG_CHANGESSAVED) == CONST_FLAG_CHANGESSAVED;
      bool c_SENT = (this._inspectorFlags & CONST_FLAG_MSGSENT) == CONST_FLAG_MSGSENT;
      bool c_FORWARDED = (this._inspectorFlags & CONST_FLAG_SENDFORWARD) == CONST_FLAG_SENDFORWARD;
      bool c_REPLIED = (this._inspectorFlags & CONST_FLAG_SENDREPLY) == CONST_FLAG_SENDREPLY;

      // Any of the saved, modified or changes-saved flags marks the file as modified even when its
      // write time did not move. The flags win over the timestamp test above.
      if (c_TEMPMODIFIED || c_SAVED || c_MODIFIED)
      {
        FileModified = true;
        Logging.DebugMessage("Message was MODIFIED = " + c_TEMPMODIFIED, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
      }

      if (c_SENT)
      {
        Logging.DebugMessage("Message was sent = " + c_SENT, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
      }

      if (c_FORWARDED)
      {
        Logging.DebugMessage("Message was forwarded = " + c_FORWARDED, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
      }

      if (c_REPLIED)
      {
        Logging.DebugMessage("Message was replied = " + c_REPLIED, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
      }


      // there's no changes
      if (c_MODIFIED == false && c_SAVED == false && c_TEMPMODIFIED == false)
      {
        // Nothing was saved or changed in this window, so no temporary file is written and no
        // version is requested.
        Logging.DebugMessage("No change in the message, exit.", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
        return;
      }

      if (FileModified == false)
      {
        Logging.DebugMessage("The file was not changed", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
        return;
      }

      Logging.DebugMessage("CHANGES were detected in the message!", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");


      // check if versioning is enabled
      if (GlobalStuff.mAddinRights.CreateVersion == false)
      {
        // The user is told only when changes were saved in this window. Other flag combinations
        // return silently when versioning is off.
        if (c_TEMPMODIFIED)
        {
          Logging.DebugMessage("Message was modified, but versioning is not enabled", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
          Misc.ShowError(InternTxt.txtTitleInformation, InternTxt.InternationalizeValue("829"), "", Properties.Resources.error);
        }

        return;
      }

      // get customdocproperties
      bool isPST = this._customVariables.IsInPST;
      // Items held in a local store cannot become a new version. The user is warned and no
      // temporary file is written.
      if (isPST)
      {
        Logging.DebugMessage("Shortcut is in PST -> Cannot alter the message", Logging.MsgTypes.msgWarning, "XInspectorEventHandlers.OnMessageClosee");
        Misc.ShowError(InternTxt.txtTitleInformation, InternTxt.txtErrorCreatingNewDocInstance, InternTxt.txtPSTNotSupported, Properties.Resources.error);
        return;
      }

      // check the temp location
      string tempFile = msgFilePath + ".new";

      // This stays false unless one of the Redemption SaveAs branches ran. It decides whether the
      // original file is copied instead.
      bool wasRedemptionUsed = false;


      // get the current item first
      object currItem =  this._insp.CurrentItem;
      // Only items that already have an EntryID are saved through Redemption. A new item has an
      // empty EntryID, so it falls through to the file copy below.
      if (currItem is Outlook.PostItem) {
          // check if this is not a new item
          if (string.IsNullOrEmpty(((Outlook.PostItem)currItem).EntryID) == false) {
              Logging.DebugMessage("Save using Redemption", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
              wasRedemptionUsed = true;
              Redemption.SafePostItem tmpItemR = (Redemption.SafePostItem)Microsoft.VisualBasic.Interaction.CreateObject("MyDll.MySafePostItem");
              tmpItemR.Item = currItem;
              if (GlobalStuff.mUSEUNICODEMSG) {
                Logging.DebugMessage("Saving UNICODE MSG", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
                tmpItemR.SaveAs(tempFile, Outlook.OlSaveAsType.olMSGUnicode);
              } else {
                tmpItemR.SaveAs(tempFile, Outlook.OlSaveAsType.olMSG);
              }
          }
      } else if (currItem is Outlook.AppointmentItem) {
          // check if this is not a new item
          if (string.IsNullOrEmpty(((Outlook.AppointmentItem)currItem).EntryID) == false) {
              Logging.DebugMessage("Save using Redemption", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
              wasRedemptionUsed = true;
              Redemption.SafeAppointmentItem tmpItemR = (Redemption.SafeAppointmentItem)Microsoft.VisualBasic.Interaction.CreateObject("MyDll.MySafeAppointmentItem");
              tmpItemR.Item = currItem;
              if (GlobalStuff.mAllServerSettings.mUSEUNICODEMSG) {
                Logging.DebugMessage("Saving UNICODE MSG", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
                tmpItemR.SaveAs(tempFile, Outlook.OlSaveAsType.olMSGUnicode);
              } else {
                tmpItemR.SaveAs(tempFile, Outlook.OlSaveAsType.olMSG);
              }
          }
      } else if (currItem is Outlook.TaskItem) {
          // check if this is not a new item
          if ( string.IsNullOrEmpty(((Outlook.TaskItem)currItem).EntryID) == false) {
              Logging.DebugMessage("Save using Redemption", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
              wasRedemptionUsed = true;
              Redemption.SafeTaskItem tmpItemR = (Redemption.SafeTaskItem)Microsoft.VisualBasic.Interaction.CreateObject("MyDll.MySafeTaskItem");
              tmpItemR.Item = currItem;
              if (GlobalStuff.mAllServerSettings.mUSEUNICODEMSG) {
                Logging.DebugMessage("Saving UNICODE MSG", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
                tmpItemR.SaveAs(tempFile, Outlook.OlSaveAsType.olMSGUnicode);
              } else {
                tmpItemR.SaveAs(tempFile, Outlook.OlSaveAsType.olMSG);
              }
          }
      } else if (currItem is Outlook.ContactItem) {
          // check if this is not a new item
          if (string.IsNullOrEmpty(((Outlook.ContactItem)currItem).EntryID) == false) {
              Logging.DebugMessage("Save using Redemption", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
              wasRedemptionUsed = true;
              Redemption.SafeContactItem tmpItemR = (Redemption.SafeContactItem)Microsoft.VisualBasic.Interaction.CreateObject("MyDll.MySafeContactItem");
              tmpItemR.Item = currItem;
              if (GlobalStuff.mAllServerSettings.mUSEUNICODEMSG) {
                Logging.DebugMessage("Saving UNICODE MSG", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
                tmpItemR.SaveAs(tempFile, Outlook.OlSaveAsType.olMSGUnicode);
              } else {
                tmpItemR.SaveAs(tempFile, Outlook.OlSaveAsType.olMSG);
              }
          }
      } else {
          Logging.DebugMessage("Unknown item type", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
          if (currItem is Outlook.MailItem) {
            // check if this is not a new item
            if (string.IsNullOrEmpty(((Outlook.MailItem)currItem).EntryID) == false) {
                Logging.DebugMessage("Save using Redemption", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
                wasRedemptionUsed = true;
                Redemption.SafeMailItem tmpItemR = (Redemption.SafeMailItem)Microsoft.VisualBasic.Interaction.CreateObject("MyDll.MySafeMailItem");
                tmpItemR.Item = currItem;
                if (GlobalStuff.mAllServerSettings.mUSEUNICODEMSG) {
                  Logging.DebugMessage("Saving UNICODE MSG", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
                  tmpItemR.SaveAs(tempFile, Outlook.OlSaveAsType.olMSGUnicode);
                } else {
                  tmpItemR.SaveAs(tempFile, Outlook.OlSaveAsType.olMSG);
                }
            }
          }
      }
      // CurrentItem returned a fresh COM reference, and it is released once the save is done so
      // Outlook can free the item.
      if (currItem != null) {
        if (Marshal.IsComObject(currItem))
          Marshal.ReleaseComObject(currItem);
        currItem = null;
      }


      // else try to save - however this may not work for all message types
      // check workaround:
      // http://www.slipstick.com/outlook/esec/addin_saveas.asp?fold=1
      // http://groups.google.sk/group/microsoft.public.outlook.program_vba/browse_frm/thread/f219402c47e7b38c/f73b91e151eed968?hl=en&q=saveas+inspector+post&rnum=8#f73b91e151eed968

      // if harmagedon - just copy the original to a new file, with a new but insignificant extension
      if (wasRedemptionUsed == false)
      {
        // The original file is copied to the same ".new" name, overwriting any earlier copy. A
        // version is then built from the unchanged original content, not from the edited item.
        Logging.DebugMessage("Original msg modified", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
        tempFile = msgFilePath + ".new";
        // copy the file
        System.IO.File.Copy(msgFilePath, tempFile, true);
      }



      // this is the most complicated part, read [VAR_SPECIAL_INSPECTOR_FLAG] first
      Logging.DebugMessage("Get new message action", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
      // The result is 0 when the item was neither forwarded nor replied to and then sent. Reply is
      // checked after forward, so when both flags and SENT are set, the reply value (1) replaces
      // the forward value (2).
      int myMessageAction = 0;
      if (c_FORWARDED)
      {
        if (c_SENT)
        {
          // true send
          myMessageAction = CONST_MESSAGE_SUBTYPE_FORWARD;
        }
      }

      if (c_REPLIED)
      {
        if (c_SENT)
        {
          // true send
          myMessageAction = CONST_MESSAGE_SUBTYPE_REPLY;
        }
      }
      Logging.DebugMessage("Type = " + myMessageAction, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
      // get the old shortcut
      string shortcutURL = this._customVariables.ShortcutURL;
      // get store_id
      string shortcutStoreID = this._customVariables.ShortcutStoreID;
      itemInfo itemInfo = this._internalItemInfo;
      // Stored item info is preferred. It is rebuilt from the shortcut URL and store id only when
      // none was set.
      if (itemInfo == null) {
          itemInfo = URLUtils.CreateItemInfoFromURL2(shortcutURL, shortcutStoreID);
      }

      // A new document version is requested only when WasSave is set. A changed item closed
      // without WasSave still gets its temporary file written above, but nothing is created from
      // it.
      if (this.WasSave == true) {
        Logging.DebugMessage("Calling function: CreateNewDocumentInstance", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnMessageClose");
        // first using thread, hmm - also dispose the form !!!
        CreateVersionInfo info = new CreateVersionInfo(msgFilePath, tempFile, this._customVariables.IsFromCache, this._customVariables.ShortcutENTRYID, this._customVariables.DOCID);
        // This call only begins the work and returns at once. tempFile must still exist when the
        // listener gets to it, so nothing here may delete it.
        TelveZa.GlobalStuff.frmListener.BeginCreateNewDocumentInstance(tempFile, itemInfo, myMessageAction, GlobalStuff.mAddinRights.DialogCreateVersion, info);
      }


    }


    private void ReleaseInspector(object obj)
    {


      // Waits briefly, then releases the inspector RCW. The forced collection runs twice, with
      // finalizers waited for in between, so objects freed by finalizers are also collected.
      System.Threading.Thread.Sleep(100);

      // _insp must not be null here; ReleaseComObject throws on null. It is set to null afterwards
      // so no member uses the released wrapper.
      System.Runtime.InteropServices.Marshal.ReleaseComObject(this._insp);
      this._insp = null;
      System.GC.Collect();
      System.GC.WaitForPendingFinalizers();
      System.GC.Collect();


    }




  #endregion
  }

}
