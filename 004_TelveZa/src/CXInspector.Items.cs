namespace TelveZa
{
  using Outlook = Microsoft.Office.Interop.Outlook;

  /// <summary>
  /// The wrapper's inspector and item: the item's events go to the handlers in CXInspector.cs.
  /// </summary>
  internal partial class CXInspector
  {
    public CXInspector(Outlook.Inspector inspector)
    {
      this._insp = inspector;
      if (inspector != null)
      {
        ((Outlook.InspectorEvents_10_Event)inspector).Deactivate += Insp_Deactivate;
        ((Outlook.InspectorEvents_10_Event)inspector).Close += Insp_Close;
      }
    }

    /// <summary>
    /// A closed window leaves the list of special inspectors.
    /// </summary>
    private void Insp_Close()
    {
      XInspector.RemoveXInspector(this);
    }

    /// <summary>
    /// Takes the inspector's item into the field of its type and hooks that type's handlers.
    /// </summary>
    public void SetItem()
    {
      object item = this._insp.CurrentItem;
      if ((g_mailItem = item as Outlook.MailItem) != null)
      {
        Hook(item, g_mailItem_AttachmentAdd, g_mailItem_PropertyChange, g_mailItem_Write, _itemEvents_Close, _itemEvents_Forward, _itemEvents_Reply, _itemEvents_ReplyAll, _itemEvents_Send);
        ((Outlook.ItemEvents_10_Event)item).Open += _itemEvents_Open;
      }
      else if ((g_postItem = item as Outlook.PostItem) != null)
        Hook(item, g_postItem_AttachmentAdd, g_postItem_PropertyChange, g_postItem_Write, _postItemEvents_Close, _postItemEvents_Forward, _postItemEvents_Reply, _postItemEvents_ReplyAll, _postItemEvents_Send);
      else if ((g_appointmentItem = item as Outlook.AppointmentItem) != null)
        Hook(item, g_appointmentItem_AttachmentAdd, g_appointmentItem_PropertyChange, g_appointmentItem_Write, _appointmentitemEvents_Close, _appointmentitemEvents_Forward, _appointmentitemEvents_Reply, _appointmentitemEvents_ReplyAll, _appointmentitemEvents_Send);
      else if ((g_taskItem = item as Outlook.TaskItem) != null)
        Hook(item, g_taskItem_AttachmentAdd, g_taskItem_PropertyChange, g_taskItem_Write, _taskItemEvents_Close, _taskItemEvents_Forward, _taskItemEvents_Reply, _taskItemEvents_ReplyAll, _taskItemEvents_Send);
      else if ((g_contactItem = item as Outlook.ContactItem) != null)
        Hook(item, g_contactItem_AttachmentAdd, g_contactItem_PropertyChange, g_contactItem_Write, _contactItemEvents_Close, _contactItemEvents_Forward, _contactItemEvents_Reply, _contactItemEvents_ReplyAll, _contactItemEvents_Send);
      else if ((g_documentItem = item as Outlook.DocumentItem) != null)
        Hook(item, g_documentItem_AttachmentAdd, g_documentItem_PropertyChange, g_documentItem_Write, _documentItemEvents_Close, _documentItemEvents_Forward, _documentItemEvents_Reply, _documentItemEvents_ReplyAll, _documentItemEvents_Send);
      else if ((g_distListItem = item as Outlook.DistListItem) != null)
        Hook(item, g_distListItem_AttachmentAdd, g_distListItem_PropertyChange, g_distListItem_Write, _distListItemEvents_Close, _distListItemEvents_Forward, _distListItemEvents_Reply, _distListItemEvents_ReplyAll, _distListItemEvents_Send);
      else if ((g_journalItem = item as Outlook.JournalItem) != null)
        Hook(item, g_journalItem_AttachmentAdd, g_journalItem_PropertyChange, g_journalItem_Write, _journalItemEvents_Close, _journalItemEvents_Forward, _journalItemEvents_Reply, _journalItemEvents_ReplyAll, _journalItemEvents_Send);
      else if ((g_meetingItem = item as Outlook.MeetingItem) != null)
        Hook(item, g_meetingItem_AttachmentAdd, g_meetingItem_PropertyChange, g_meetingItem_Write, _meetingItemEvents_Close, _meetingItemEvents_Forward, _meetingItemEvents_Reply, _meetingItemEvents_ReplyAll, _meetingItemEvents_Send);
      else if ((g_remoteItem = item as Outlook.RemoteItem) != null)
        Hook(item, g_remoteItem_AttachmentAdd, g_remoteItem_PropertyChange, g_remoteItem_Write, _remoteItemEvents_Close, _remoteItemEvents_Forward, _remoteItemEvents_Reply, _remoteItemEvents_ReplyAll, _remoteItemEvents_Send);
      else if ((g_reportItem = item as Outlook.ReportItem) != null)
        Hook(item, g_reportItem_AttachmentAdd, g_reportItem_PropertyChange, g_reportItem_Write, _reportItemEvents_Close, _reportItemEvents_Forward, _reportItemEvents_Reply, _reportItemEvents_ReplyAll, _reportItemEvents_Send);
      else if ((g_taskRequestItem = item as Outlook.TaskRequestItem) != null)
        Hook(item, g_taskRequestItem_AttachmentAdd, g_taskRequestItem_PropertyChange, g_taskRequestItem_Write, _taskRequestItemEvents_Close, _taskRequestItemEvents_Forward, _taskRequestItemEvents_Reply, _taskRequestItemEvents_ReplyAll, _taskRequestItemEvents_Send);
      else if ((g_taskRequestAcceptItem = item as Outlook.TaskRequestAcceptItem) != null)
        Hook(item, g_taskRequestAcceptItem_AttachmentAdd, g_taskRequestAcceptItem_PropertyChange, g_taskRequestAcceptItem_Write, _taskRequestAcceptItemEvents_Close, _taskRequestAcceptItemEvents_Forward, _taskRequestAcceptItemEvents_Reply, _taskRequestAcceptItemEvents_ReplyAll, _taskRequestAcceptItemEvents_Send);
      else if ((g_taskRequestDeclineItem = item as Outlook.TaskRequestDeclineItem) != null)
        Hook(item, g_taskRequestDeclineItem_AttachmentAdd, g_taskRequestDeclineItem_PropertyChange, g_taskRequestDeclineItem_Write, _taskRequestDeclineItemEvents_Close, _taskRequestDeclineItemEvents_Forward, _taskRequestDeclineItemEvents_Reply, _taskRequestDeclineItemEvents_ReplyAll, _taskRequestDeclineItemEvents_Send);
      else if ((g_taskRequestUpdateItem = item as Outlook.TaskRequestUpdateItem) != null)
        Hook(item, g_taskRequestUpdateItem_AttachmentAdd, g_taskRequestUpdateItem_PropertyChange, g_taskRequestUpdateItem_Write, _taskRequestUpdateItemEvents_Close, _taskRequestUpdateItemEvents_Forward, _taskRequestUpdateItemEvents_Reply, _taskRequestUpdateItemEvents_ReplyAll, _taskRequestUpdateItemEvents_Send);
      else if ((g_noteItem = item as Outlook.NoteItem) != null)
        Hook(item, null, null, null, _noteItemEvents_Close, _noteItemEvents_Forward, _noteItemEvents_Reply, _noteItemEvents_ReplyAll, _noteItemEvents_Send);
    }

    private static void Hook(object item,
      Outlook.ItemEvents_10_AttachmentAddEventHandler attachmentAdd,
      Outlook.ItemEvents_10_PropertyChangeEventHandler propertyChange,
      Outlook.ItemEvents_10_WriteEventHandler write,
      Outlook.ItemEvents_10_CloseEventHandler close,
      Outlook.ItemEvents_10_ForwardEventHandler forward,
      Outlook.ItemEvents_10_ReplyEventHandler reply,
      Outlook.ItemEvents_10_ReplyAllEventHandler replyAll,
      Outlook.ItemEvents_10_SendEventHandler send)
    {
      Outlook.ItemEvents_10_Event events = (Outlook.ItemEvents_10_Event)item;
      if (attachmentAdd != null) events.AttachmentAdd += attachmentAdd;
      if (propertyChange != null) events.PropertyChange += propertyChange;
      if (write != null) events.Write += write;
      events.Close += close;
      events.Forward += forward;
      events.Reply += reply;
      events.ReplyAll += replyAll;
      events.Send += send;
    }
  }
}
