/*
 * Keeps a process-wide list of pending inspector records in GlobalStuff.mQueue. One part of the
 * add-in registers a record and another later claims it by subject. Constructing an instance
 * replaces the shared list with a new empty one, and finalizing any instance sets it to null, so
 * all instances act on the same list. Add appends a record; GetAndRemove first drops records older
 * than a minute and then takes out the first one whose subject matches. Each method logs and
 * swallows its errors instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace TelveZa
{
    internal class CInspectorQueue
    {
        public CInspectorQueue()
        {
            GlobalStuff.mQueue = new List<CInspectorInfo>();
        } // CInspectorQueue

        ~CInspectorQueue()
        {
            GlobalStuff.mQueue = null;
        } // ~CInspectorQueue

        /// <summary>
        /// Copies every argument onto a new CInspectorInfo and appends it, so entries keep
        /// insertion order and duplicate subjects are allowed.
        /// </summary>
        public void Add(CXInspector oParent, string strType, int flag, InspectorProps variables, itemInfo oItemInfo, 
            string mySubject, DateTime myReceivedDate)
        {
            CInspectorInfo oInfo = null;
            try
            {
                oInfo = new CInspectorInfo();
                oInfo.CustomVariables = variables;
                oInfo.flag = flag;
                oInfo.InspectorParent = oParent;
                oInfo.InspectorType = strType;
                oInfo.InternalItemInfo = oItemInfo;
                oInfo.Subject = mySubject;
                oInfo.ReceivedDate = myReceivedDate;
                                
                GlobalStuff.mQueue.Add(oInfo);
                // The record is already in the list here, so if variables is null the DOCID lookup
                // throws after the add and the catch only logs it.
                Logging.DebugMessage("Added to collection " + oInfo.CustomVariables.DOCID, 
                    Logging.MsgTypes.msgDebug, "CInspectorQueue.Add");
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error in function: " + Logging.FormatError(ex), 
                    Logging.MsgTypes.msgError, "CInspectorQueue.Add");
            }
            finally
            {
                oParent = null;
                oInfo = null;
            }
        } // Add

        /// <summary>
        /// Returns the first unexpired record whose subject matches mySubject ignoring case, and
        /// removes it from the list. Returns null when the list is empty, nothing matches or an
        /// exception occurs; myReceived appears only in the log line.
        /// </summary>
        public CInspectorInfo GetAndRemove(string mySubject, DateTime myReceived)
        {
            CInspectorInfo oInfo = null;
            int iRemoveIndex;

            try
            {
                iRemoveIndex = -1; // not found

                // First remove all old, probably failed inspectors
                if (GlobalStuff.mQueue.Count > 0)
                {
                    // Count was checked above, so index 0 exists. Example with ages 2, 0.5 and 3
                    // minutes: index 0 is removed and i steps back to recheck slot 0, which now
                    // holds the 0.5 entry and stays; the 3-minute entry is then removed, leaving
                    // one.
                    int i = 0;
                    // Loop throug all and remove expired
                    do
                    {
                        CInspectorInfo item = GlobalStuff.mQueue[i];
                        
                        // An entry expires once its IssueTime is more than one minute before the
                        // current local time.
                        if (item.IssueTime < DateTime.Now.AddMinutes(-1))
                        {
                            GlobalStuff.mQueue.RemoveAt(i);
                            i--;
                        }
                        i++;
                    }
                    while (i < GlobalStuff.mQueue.Count);
                }

                if (GlobalStuff.mQueue.Count > 0)
                {
                    for (int i = 0; i < GlobalStuff.mQueue.Count; i++)
                    {
                        oInfo = GlobalStuff.mQueue[i];
                        Logging.DebugMessage("Compare: " + oInfo.Subject + " | " + mySubject + " | " + 
                                             oInfo.ReceivedDate.ToShortDateString() + " " +
                                             oInfo.ReceivedDate.ToShortTimeString() + " | " +
                                             myReceived.ToShortDateString() + " " + 
                                             myReceived.ToShortTimeString(), Logging.MsgTypes.msgDebug, 
                                             "CInspectorQueue.GetAndRemove");

                        // The loop breaks on the first match, so with duplicate subjects only the
                        // earliest added is returned and the rest stay queued.
                        if (string.Compare(oInfo.Subject, mySubject, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            iRemoveIndex = i;
                            break;
                        }
                        else
                            oInfo = null;
                    }

                    if (iRemoveIndex == -1)
                        oInfo = null;
                    else
                    {
                        // Get and remove
                        oInfo = GlobalStuff.mQueue[iRemoveIndex];
                        GlobalStuff.mQueue.RemoveAt(iRemoveIndex);
                        Logging.DebugMessage("Removed from collection. " + oInfo.CustomVariables.DOCID,
                            Logging.MsgTypes.msgDebug, "CInspectorQueue.GetAndRemove");
                    }

                    return oInfo;
                }
                else
                {
                    Logging.DebugMessage("No inspector in the queue. ", Logging.MsgTypes.msgDebug, 
                        "CInspectorQueue.GetAndRemove");
                    return null;
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error in function: " + Logging.FormatError(ex),
                    Logging.MsgTypes.msgError, "CInspectorQueue.GetAndRemove");
                return null;
            }
            finally
            {
                // The return value is fixed before finally runs, so clearing oInfo here doesn't
                // change what the caller receives.
                oInfo = null;
            }
        } // GetAndRemove

        public void Clear()
        {
       		try
       		{
       			GlobalStuff.mQueue.Clear();
       		}
       		catch (Exception ex)
       		{
       			Logging.DebugMessage("Error in function: " + Logging.FormatError(ex), 
       			    Logging.MsgTypes.msgError, "CInspectorQueue.Clear");
       		}
        } // Clear
    } // Class
} // NameSpace
