/*
 * Reacts to events raised for a wrapped Outlook inspector, the CXInspector passed in, mostly by
 * OR-ing bits into its InspectorFlags and, on send and write, into its parent's flags. Reply and
 * reply-all queue the shortcut IDs and a REPLY or REPLYALL marker for the next new inspector,
 * typed CLOSEPARENT or HASPARENT. When that child is sent, OnSend marks the parent CLOSED and, if
 * FindXInspector no longer finds the parent, calls OnUpdateShortcut itself. OnUpdateShortcut opens
 * the shortcut message through the Redemption session, rewrites its message class and action
 * properties from the marker and the item type, and saves it. OnWrite decides whether a save goes
 * ahead from the READONLY type, a one-shot save-as flag and the add-in's CreateVersion right.
 */
using System;
using System.Windows.Forms;
using log4net;
using Outlook = Microsoft.Office.Interop.Outlook;
using TelveZa.Properties;

namespace TelveZa
{
    /// <summary>
    /// Holds no state of its own: each handler takes the CXInspector that raised the event as its
    /// first argument, and all state lives in that object, its CustomVariables and its parent.
    /// </summary>
    internal static class XInspectorEventHandlers
        {
            // MAPI property tags written to the shortcut
            private const int PR_MESSAGE_CLASS_A = 0x001A001E;
            /// <summary>
            /// Used as keys into RDOMail.Fields in OnUpdateShortcut, written together with
            /// PR_MESSAGE_CLASS_A before the single Save.
            /// </summary>
            private const int PR_ACTION = 0x10800003;
            private const int PR_ACTION_FLAG = 0x10810003;
            private const int PR_ACTION_DATE = 0x10820040;

            /// <summary>
            /// Handles adding of attachments.
            /// </summary>
            /// <param name="xInsp"></param>
            /// <param name="Attachment"></param>
            public static void OnAttachmentAdd(CXInspector xInsp, Outlook.Attachment Attachment)
            {
                Logging.DebugMessage("[" + xInsp.InspectorID + "]", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnAttachmentAdd");
                // The OR keeps any flags already set; the attachment itself is not inspected.
                xInsp.InspectorFlags |= (long) XInspector.XInspectorFlags.MODIFIED;
            }

            /// <summary>
            /// Handles changes in a property of the inspected item.
            /// </summary>
            /// <param name="xInsp"></param>
            /// <param name="Name"></param>
            public static void OnPropertyChange(CXInspector xInsp, string Name)
            {
                Logging.DebugMessage("[" + xInsp.InspectorID + "]", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnPropertyChange");
                Logging.DebugMessage("[" + Name + "]", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnPropertyChange");
                // The property name is only logged; every property change sets the same
                // PROPERTY_CHANGED bit.
                xInsp.InspectorFlags |= (long) XInspector.XInspectorFlags.PROPERTY_CHANGED;
            }

            /// <summary>
            /// Handles Reply
            /// </summary>
            /// <param name="xInsp"></param>
            /// <param name="Response"></param>
            /// <param name="Cancel"></param>
            public static void OnReply(CXInspector xInsp, object Response, bool Cancel)
            {
                try
                {
                    Logging.DebugMessage("[" + xInsp.InspectorID + "]", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnReply");

                    // For a REGULAR inspector nothing is queued and REPLIED stays unset.
                    if (xInsp.InspectorType == "REGULAR") return; // do nothing!

                    // Create the inspector sructure
                    InspectorProps NewInspProps = new InspectorProps();
                    // The next inspector gets the same shortcut IDs. REPLY is one of the markers
                    // OnUpdateShortcut maps to the Replied message class.
                    NewInspProps.ShortcutENTRYID = xInsp.CustomVariables.ShortcutENTRYID;
                    NewInspProps.ShortcutStoreID = xInsp.CustomVariables.ShortcutStoreID;
                    NewInspProps.SpecialMessageForChild = "REPLY";

                    // IsCloseParent is one-shot: it selects CLOSEPARENT for this reply and is
                    // cleared right after. The next reply from this inspector gets HASPARENT
                    // unless the flag is set again.
                    if (xInsp.CustomVariables.IsCloseParent)
                    {
                        // Response is cast to MailItem for its Subject and ReceivedTime. If the
                        // cast fails, the exception is caught below, and neither the IsCloseParent
                        // reset nor REPLIED happens.
                        XInspector.SetVariablesForNextNewInspector(
                            xInsp,
                            "CLOSEPARENT",
                            0,
                            NewInspProps,
                            null,
                            ((Outlook.MailItem)Response).Subject,
                            ((Outlook.MailItem)Response).ReceivedTime);
                        xInsp.CustomVariables.IsCloseParent = false;
                    }
                    else
                    {
                        XInspector.SetVariablesForNextNewInspector(
                            xInsp,
                            "HASPARENT",
                            0,
                            NewInspProps,
                            null,
                            ((Outlook.MailItem)Response).Subject,
                            ((Outlook.MailItem)Response).ReceivedTime);
                    }

                    // Set only after the next inspector's variables were queued without error.
                    xInsp.InspectorFlags |= (long)XInspector.XInspectorFlags.REPLIED;
                }
                catch 
                {
                    // Any failure, including a null xInsp or a non-mail Response, ends here with a
                    // warning. The reply is not cancelled, since Cancel is passed by value.
                    Logging.DebugMessage("Cannot set the flag!", Logging.MsgTypes.msgWarning, "XInspectorEventHandlers.OnReply");
                }
                finally
                {
                    xInsp = null;
                }
            }

            /// <summary>
            /// Same steps as OnReply, but with the REPLYALL marker, which OnUpdateShortcut maps to
            /// msgREPLY2ALL; there is no finally block here.
            /// </summary>
            public static void OnReplyAll(CXInspector xInsp, object Response, bool Cancel)
            {
                try
                {
                    Logging.DebugMessage("[" + xInsp.InspectorID + "]", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnReplyAll");

                    if (xInsp.InspectorType == "REGULAR") return; // do nothing!

                    // Create the inspector sructure
                    InspectorProps NewInspProps = new InspectorProps();
                    NewInspProps.ShortcutENTRYID = xInsp.CustomVariables.ShortcutENTRYID;
                    NewInspProps.ShortcutStoreID = xInsp.CustomVariables.ShortcutStoreID;
                    NewInspProps.SpecialMessageForChild = "REPLYALL";

                    // Same one-shot use of IsCloseParent as in OnReply.
                    if (xInsp.CustomVariables.IsCloseParent)
                    {
                        XInspector.SetVariablesForNextNewInspector(
                            xInsp,
                            "CLOSEPARENT",
                            0,
                            NewInspProps,
                            null,
                            ((Outlook.MailItem)Response).Subject,
                            ((Outlook.MailItem)Response).ReceivedTime);
                        xInsp.CustomVariables.IsCloseParent = false;
                    }
                    else
                    {
                        XInspector.SetVariablesForNextNewInspector(
                            xInsp,
                            "HASPARENT",
                            0,
                            NewInspProps,
                            null,
                            ((Outlook.MailItem)Response).Subject,
                            ((Outlook.MailItem)Response).ReceivedTime);
                    }

                    xInsp.InspectorFlags |= (long)XInspector.XInspectorFlags.REPLIED;
                }
                catch 
                {
                    Logging.DebugMessage("Cannot set the flag!", Logging.MsgTypes.msgWarning, "XInspectorEventHandlers.OnReplyAll");
                }
            }

            /// <summary>
            /// In OnSend, after sending message, handle inspector closing.
            /// </summary>
            /// <param name="xInsp"></param>
            /// <param name="Cancel"></param>
            public static void OnSend(CXInspector xInsp, bool Cancel)
            {
                Logging.DebugMessage("[" + xInsp.InspectorID + "]", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnSend");

                if (xInsp.InspectorType == "REGULAR") {
                    // Do nothing!
                    Logging.DebugMessage("Regular message, so quitting", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnSend");
                    return;
                }

                // If the parent inspector is already gone, update the shortcut from here
                if ((xInsp.InspectorType == "CLOSEPARENT") || (xInsp.InspectorType == "HASPARENT"))
                {
                    if (XInspector.FindXInspector(xInsp.InspectorParent.InspectorID) == null)
                    {
                        Logging.DebugMessage("Updating shortcut", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnSend");
                        // Some special settings for the very child
                        String key_EID = xInsp.CustomVariables.ShortcutENTRYID;
                        String key_SID = xInsp.CustomVariables.ShortcutStoreID;

                        Logging.DebugMessage("EID = " + key_EID, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnSend");
                        Logging.DebugMessage("SID = " + key_SID, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnSend");

                        // OnUpdateShortcut catches its own errors, so the send handling below goes
                        // on even when the shortcut cannot be opened or written.
                        XInspectorEventHandlers.OnUpdateShortcut(xInsp, key_EID, key_SID);
                    }
                }

                // HASPARENT and CLOSEPARENT both end by OR-ing CLOSED into the parent's flags.
                // HASPARENT returns right after, and CLOSEPARENT only logs more.
                if (xInsp.InspectorType == "HASPARENT")
                {
                    Logging.DebugMessage("Inspector has parent, which does not need to be closed!", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnSend");
                    Logging.DebugMessage("ID of parent = " + xInsp.InspectorParent.InspectorID, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnSend");
                    
                    // Try to set the parent to be closed!
                    try
                    {
                        // A failure to set the parent's flag only logs a warning; the child's send
                        // is not affected.
                        xInsp.InspectorParent.InspectorFlags |= (long)XInspector.XInspectorFlags.CLOSED;
                    }
                    catch
                    {
                        Logging.DebugMessage("Cannot set the flag of the parent object!", Logging.MsgTypes.msgWarning, "XInspectorEventHandlers.OnSend");
                    }
                    return;
                }

                // Types other than REGULAR, HASPARENT and CLOSEPARENT, such as READONLY, pass
                // through OnSend with no change.
                if (xInsp.InspectorType == "CLOSEPARENT")
                {
                    Logging.DebugMessage("Inspector has parent, which NEEDs to be closed!", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnSend");
                    Logging.DebugMessage("Closing parent of ID = " + xInsp.InspectorID, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnSend");
                    Logging.DebugMessage("ID of parent         = " + xInsp.InspectorParent.InspectorID, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnSend");
                    
                    // Try to set the parent to be closed!
                    try
                    {
                        xInsp.InspectorParent.InspectorFlags |= (long)XInspector.XInspectorFlags.CLOSED;
                    }
                    catch
                    {
                        Logging.DebugMessage("Cannot set the flag of the parent object!", Logging.MsgTypes.msgWarning, "XInspectorEventHandlers.OnSend");
                    }
                    Logging.DebugMessage("This inspector does not contain a special message, so we may quit...", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnSend");
                }
            }

            public static void OnOpen(CXInspector xInsp, bool Cancel)
            {
            }

            /// <summary>
            /// At the moment the item is written, check whether item is modified and flag the inspector
            /// and its parent.
            /// NOTE:
            /// Hitting Ctrl-Alt-S caused a write message, but it is a SaveAs and should be treated like READONLY!
            /// </summary>
            /// <param name="xInsp"></param>
            /// <param name="Cancel"></param>
            public static void OnWrite(CXInspector xInsp, ref bool Cancel)
            {
                Logging.DebugMessage("[" + xInsp.InspectorID + "]", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnWrite");
                
                // The save-as flag is read and cleared before any check, so it counts for this one
                // write only, even when a branch below returns early.
                Boolean isSaveAs = xInsp.CustomVariables.IsSaveAsPressed;
                xInsp.CustomVariables.IsSaveAsPressed = false; // Prepare for next save as...
                
                // A plain save in a READONLY inspector shows an information box and returns
                // without setting any flag. With save-as, the READONLY inspector falls through to
                // the rights check like any other.
                if ((xInsp.InspectorType == "READONLY") && (!isSaveAs))
                {
                    Misc.ShowError(InternTxt.txtTitleInformation, InternTxt.txtMessageIsReadOnly, InternTxt.txtCannotSaveChanges, Resources.information);
                    return;
                }

                // Without the CreateVersion right, save-as returns with no flags and Cancel left
                // as passed in. A plain save is cancelled through the ref parameter.
                if (!GlobalStuff.mAddinRights.CreateVersion)
                {
                    if (isSaveAs)
                    {
                        Logging.DebugMessage("Version creation disabled. You can only save as..", Logging.MsgTypes.msgInformation, "XInspectorEventHandlers.OnWrite");
                        return;
                    }
                   
                    Logging.DebugMessage("Version creation disabled. You can't save the message.", Logging.MsgTypes.msgInformation, "XInspectorEventHandlers.OnWrite");
                    Cancel = true;
                    return;
                }

                // Example: a READONLY inspector with save-as pressed and CreateVersion granted
                // passes both checks above and reaches this point. It is marked MODIFIED and
                // WasSave like an editable one.
                Logging.DebugMessage("[" + xInsp.InspectorID + "] " + "modification flag was set", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnWrite");

                // For child management, PropertyChange should happen at parent inspector too
                if (xInsp.InspectorParent != null)
                {
                    // The parent gets PARENT_PROPERTY_CHANGED, a bit separate from the MODIFIED
                    // bit set on this inspector below.
                    xInsp.InspectorParent.InspectorFlags |= (long)XInspector.XInspectorFlags.PARENT_PROPERTY_CHANGED;
                }

                xInsp.InspectorFlags |= (long)XInspector.XInspectorFlags.MODIFIED;

                // WasSave is set only on this path, after both the read-only and the rights checks
                // have passed.
                xInsp.WasSave = true;
            }
            


            /// <summary>
            /// If user replied or forwarded a PAM message, the message class of its
            /// corresponding(!!!) shortcut has to be changed and its action properties (action taken time etc),
            /// so you have to find this shortcut first.
            /// The shortcut is looked up by the entry id and store id passed in,
            /// then updated and saved.
            /// </summary>
            /// <param name="xInsp"></param>
            /// <param name="shortcutEID"></param>
            /// <param name="shortcutSID"></param>
            public static void OnUpdateShortcut(CXInspector xInsp, String shortcutEID, String shortcutSID)
            {
                // The outer try turns every failure into a log entry, including the rethrows from
                // the property writes below, so no exception leaves this method and the caller
                // gets no sign of failure.
                try
                {

                    Logging.DebugMessage("[" + xInsp.InspectorID + "] Updating shortcut with EID = " + shortcutEID + ", SID = " + shortcutSID, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnUpdateShortcut");

                    Redemption.RDOMail LRDOMail;
                    // With a store ID, the shortcut is opened in that store. With a null or empty
                    // one, it is looked up by entry ID alone, with a null store and only
                    // mfOpenIfDeleted.
                    if (!String.IsNullOrEmpty(shortcutSID))
                    {
                        // If child properties are possibly up to date, use them
                        try
                        {
                            // The three options are OR-ed into an enum value that is boxed as
                            // object and passed to GetMessageFromID.
                            object flags = Redemption.MessageFromIDOptionsEnum.mfMarkAsReadOnSave |
                                           Redemption.MessageFromIDOptionsEnum.mfOpenIfDeleted |
                                           Redemption.MessageFromIDOptionsEnum.mfUnencodedMsgid;
                            
                            if (InfoStores.IsPrimaryInfoStore(shortcutSID))
                            {
                                // The OR above always contains mfUnencodedMsgid, so subtracting it
                                // clears exactly its bits. Primary-store lookups therefore use the
                                // other two options; the result stays boxed, now as an int.
                                flags = (int)flags - (int)Redemption.MessageFromIDOptionsEnum.mfUnencodedMsgid;
                            }

                            LRDOMail = GlobalStuff.mRDOSession.GetMessageFromID(shortcutEID, shortcutSID, flags);
                        }
                        catch (Exception e0) 
                        {
                            // A lookup failure returns after logging, before any field is read or
                            // written.
                            Logging.DebugMessage("Cannot find shortcut, so cannot update properties! Msg = " + e0.Message, Logging.MsgTypes.msgError, "XInspectorEventHandlers.OnUpdateShortcut");
                            return;
                        }
                        
                    }
                    else
                    {
                        try
                        {
                            LRDOMail = GlobalStuff.mRDOSession.GetMessageFromID(
                                shortcutEID, 
                                null, 
                                Redemption.MessageFromIDOptionsEnum.mfOpenIfDeleted);
                        }
                        catch (Exception e1) 
                        {
                            Logging.DebugMessage("Cannot find shortcut, so cannot update properties! Msg = " + e1.Message, Logging.MsgTypes.msgError, "XInspectorEventHandlers.OnUpdateShortcut");
                            return;
                        }
                    }

                    Logging.DebugMessage("Shortcut was found", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnUpdateShortcut");

                    bool MsgClassShouldBeUpdated = false;
                    // Action, action flag and date keep these defaults only when no marker
                    // matches, and in that case the method returns before writing anything.
                    int action = 0;
                    int actionFlag = 0;
                    // The literal is replaced at once by the class read from the shortcut, and the
                    // item-type rules below may still override that.
                    String msgClass = "IPM.Note.PamMessage";
                    msgClass = LRDOMail.Fields[PR_MESSAGE_CLASS_A].ToString(); // saved msg class
                    DateTime actionDate = DateTime.MinValue;

                    // The marker decides the update: FORWARD, REPLY and REPLYALL are recognised,
                    // and any other value, including null, leaves MsgClassShouldBeUpdated false.
                    // REPLY and REPLYALL are the values OnReply and OnReplyAll put into
                    // SpecialMessageForChild.
                    String LSpecial = xInsp.CustomVariables.SpecialMessageForChild;
                    Logging.DebugMessage("Special = " + LSpecial, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnUpdateShortcut");

                    if (LSpecial == "FORWARD") {
                        // Set the flags!
                        msgClass = "IPM.Note.PamMessage.Forwarded";
                        action = (int)PAMEnums.ActionType.FORWARD;
                        actionFlag = (int)PAMEnums.ActionFlagType.msgFORWARD;
                        actionDate = DateTime.Now;
                        MsgClassShouldBeUpdated = true;
                    }

                    // Both reply markers share the Replied class and the REPLY action and differ
                    // only in the flag: REPLYALL gives msgREPLY2ALL, and REPLY gives
                    // msgREPLY2SENDER.
                    if ((LSpecial == "REPLY") || (LSpecial == "REPLYALL"))
                    {
                        // Set the flags!
                        msgClass = "IPM.Note.PamMessage.Replied";
                        action = (int)PAMEnums.ActionType.REPLY;

                        if (LSpecial == "REPLYALL")
                        {
                            actionFlag = (int)PAMEnums.ActionFlagType.msgREPLY2ALL;
                        }
                        else
                        {
                            actionFlag = (int)PAMEnums.ActionFlagType.msgREPLY2SENDER;
                        }
                        actionDate = DateTime.Now;
                        MsgClassShouldBeUpdated = true;
                    }

                    // When the selected item is an appointment, then set
                    // appropriate message class.
                    if (xInsp.Insp.CurrentItem is Outlook.AppointmentItem)
                    {
                        msgClass = "IPM.Appointment.PamMessage";
                    }

                    // When the selected item is a task, then set
                    // appropriate message class.
                    if (xInsp.Insp.CurrentItem is Outlook.TaskItem)
                    {
                        msgClass = "IPM.Task.PamMessage";
                    }

                    // When the selected item is a contact, then set
                    // appropriate message class.
                    if (xInsp.Insp.CurrentItem is Outlook.ContactItem)
                    {
                        msgClass = "IPM.Contact.PamMessage";
                    }

                    Logging.DebugMessage("Msg class   = " + msgClass, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnUpdateShortcut");
                    Logging.DebugMessage("Action date = " + actionDate, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnUpdateShortcut");
                    Logging.DebugMessage("Action      = " + action, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnUpdateShortcut");
                    Logging.DebugMessage("Action flag = " + actionFlag, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnUpdateShortcut");

                    // Without a recognised marker nothing is written or saved, even if a type rule
                    // changed msgClass.
                    if (!MsgClassShouldBeUpdated)
                    {
                        Logging.DebugMessage("No forward, neither reply - no update needed! [But then why has this message a parent?]", Logging.MsgTypes.msgWarning, "XInspectorEventHandlers.OnUpdateShortcut");
                        return;
                    }

                    Logging.DebugMessage("Updating...", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnUpdateShortcut");

                    Logging.DebugMessage("Change message class to: " + msgClass, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnUpdateShortcut");
                    // Update message class
                    try
                    {
                        // Writes run in a fixed order: class, date, action, flag. A failure at any
                        // step is logged and rethrown to the outer catch, so Save is skipped and
                        // the earlier writes are not saved here.
                        LRDOMail.Fields[PR_MESSAGE_CLASS_A] = msgClass;
                    }
                    catch (Exception e2) 
                    {
                        Logging.DebugMessage("Cannot change message class! Err = " + e2.Message, Logging.MsgTypes.msgError, "XInspectorEventHandlers.OnUpdateShortcut");
                        throw;
                    }

                    Logging.DebugMessage("Change action date to: " + actionDate, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnUpdateShortcut");
                    // Update new time stamp
                    try
                    {
                        // The date is the local DateTime.Now captured when the marker matched.
                        LRDOMail.Fields[PR_ACTION_DATE] = actionDate;
                    }
                    catch (Exception e3)
                    {
                        Logging.DebugMessage("Some error updating property! Err = " + e3.Message, Logging.MsgTypes.msgError, "XInspectorEventHandlers.OnUpdateShortcut");
                        throw;
                    }

                    Logging.DebugMessage("Change action to: " + action, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnUpdateShortcut");
                    // Update email Action property
                    Logging.DebugMessage("Adding action property = " + action, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnUpdateShortcut");
                    try
                    {
                        LRDOMail.Fields[PR_ACTION] = action;
                    }
                    catch (Exception e4)
                    {
                        Logging.DebugMessage("Some error updating property! Err = " + e4.Message, Logging.MsgTypes.msgError, "XInspectorEventHandlers.OnUpdateShortcut");
                        throw;
                    }
                    Logging.DebugMessage("Change action flag to: " + actionFlag, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnUpdateShortcut");

                    // Update email action flag   
                    Logging.DebugMessage("Adding action flag property = " + actionFlag, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnUpdateShortcut");                 
                    try
                    {
                        LRDOMail.Fields[PR_ACTION_FLAG] = actionFlag;
                    }
                    catch (Exception e5)
                    {
                        Logging.DebugMessage("Some error updating property! Err = " + e5.Message, Logging.MsgTypes.msgError, "XInspectorEventHandlers.OnUpdateShortcut");
                        throw;
                    }

                    // This single Save commits all four fields at once; it is reached only when
                    // every write succeeded.
                    LRDOMail.Save();
                    LRDOMail = null;

                    Logging.DebugMessage("Success", Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnUpdateShortcut");
                }

                catch (Exception e)
                {
                    // Everything ends here at debug level. Write failures were already logged at
                    // error level by the inner catches.
                    Logging.DebugMessage("Leaving with error = " + e.Message, Logging.MsgTypes.msgDebug, "XInspectorEventHandlers.OnUpdateShortcut");
                }
            }
        }

}
