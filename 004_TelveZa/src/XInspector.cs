/*
 * Holds the static registry of tracked inspectors and the queue of settings for the next new
 * inspector, along with the string tags for inspector types and states. Init must run before any
 * search or removal, because those walk mSpecialInspectors without a null check. Done clears and
 * drops that list and empties the queue. SetVariablesForNextNewInspector only enqueues data. Both
 * searches walk the list in order and return the first match.
 */
using System;
using System.Collections.Generic;

namespace TelveZa
{
    internal static class XInspector
    {
        public const string InspUNAVAILABLE = "UNAVAILABLE";
        public const string InspREADONLY = "READONLY";
        public const string InspREGULAR = "REGULAR";
        public const string InspCLOSEPARENT = "CLOSEPARENT";
        public const string InspHASPARENT = "HASPARENT";
        /// <summary>
        /// Each prefix constant is the exact leading text of the four tags after it, so testing a
        /// tag against the prefix tells which family it belongs to.
        /// </summary>
        public const string oftInspPrefix = "iOft";
        public const string oftInspOPEN = "iOftOPEN";
        public const string oftInspFORWARD = "iOftFORWARD";
        public const string oftInspREPLY = "iOftREPLY";
        public const string oftInspREPLYALL = "iOftREPLYALL";
        public const string msgInspPrefix = "iMsg";
        public const string msgInspOPEN = "iMsgOPEN";
        public const string msgInspFORWARD = "iMsgFORWARD";
        public const string msgInspREPLY = "iMsgREPLY";
        public const string msgInspREPLYALL = "iMsgREPLYALL";

        /// <summary>
        /// Bits OR-ed into CXInspector.InspectorFlags: CLOSED, REPLIED and MODIFIED are the bits
        /// CXInspector reads as item closed, reply sent and message modified; the two property
        /// bits are their own.
        /// </summary>
        public enum XInspectorFlags : long
        {
            CLOSED = 2,
            REPLIED = 4,
            /// <summary>
            /// Each value is a distinct bit, so flags combine: CLOSED | REPLIED | MODIFIED is 2 + 4
            /// + 64 = 70, and 70 &amp; 4 is nonzero, which shows REPLIED is set.
            /// </summary>
            MODIFIED = 64,
            PROPERTY_CHANGED = 128,
            PARENT_PROPERTY_CHANGED = 256
        }

        /// <summary>
        /// Created by Init and set to null by Done; outside that span, the searches and
        /// RemoveXInspector throw NullReferenceException.
        /// </summary>
        public static List<CXInspector> mSpecialInspectors;
        /// <summary>
        /// Created lazily on the first queued entry; Done empties it but keeps the instance.
        /// </summary>
        public static CInspectorQueue mInspectorQueue = null;
        public static void SetVariablesForNextNewInspector(CXInspector inspParent, string inspType, int inspFlags, InspectorProps inspVars, itemInfo oItemInfo, string mySubject, DateTime myReceived)
        {
            Logging.DebugMessage("Type = " + inspType + ", flags = " + inspFlags + " DOCID = " + inspVars.DOCID, Logging.MsgTypes.msgDebug, "XInspector.SetVariablesForNextNewInspector");
            if (mInspectorQueue == null)
            {
                // initialize the collection
                mInspectorQueue = new CInspectorQueue();
            }

            // Appends the parent inspector and its settings in call order; nothing here ties the
            // entry to a particular inspector.
            mInspectorQueue.Add(inspParent, inspType, inspFlags, inspVars, oItemInfo, mySubject, myReceived);

            inspParent = null;
        }

        // Searches the index in the mindful Inspector Collection
        public static CXInspector FindXInspector(long searchIdx)
        {
            Logging.DebugMessage("Looking for XInspectorID = " + searchIdx, Logging.MsgTypes.msgDebug, "XInspector.FindXInspector");
            int j = -1;
            // Returns the first inspector with this ID; if IDs repeat, later entries are never
            // reached.
            foreach (CXInspector oXInsp in mSpecialInspectors)
            {
                if (oXInsp.InspectorID == searchIdx)
                {
                    Logging.DebugMessage("FOUND InspectorID " + j, Logging.MsgTypes.msgDebug, "XInspector.FindXInspector");
                    return oXInsp;
                }
            }

            Logging.DebugMessage("Not FOUND InspectorID " + j, Logging.MsgTypes.msgDebug, "XInspector.FindXInspector");
            return null;
        }

        public static void RemoveXInspector(CXInspector xInspObj)
        {
            if (xInspObj == null)
            {
                Logging.DebugMessage("Deleting XInspector - Invalid (null) parameter", Logging.MsgTypes.msgDebug, "XInspector.RemoveXInspector");

                return;
            }

            Logging.DebugMessage("Deleting XInspector ID = " + xInspObj.InspectorID, Logging.MsgTypes.msgDebug, "XInspector.RemoveXInspector");
            // List.Remove uses the element's equality and removes only the first occurrence; an
            // object not in the list only produces a log message.
            if (XInspector.mSpecialInspectors.Remove(xInspObj))
            {
                Logging.DebugMessage("Removing was a SUCCESS, Special inspector count = " + XInspector.mSpecialInspectors.Count, Logging.MsgTypes.msgDebug, "XInspector.RemoveXInspector");
            }
            else
            {
                Logging.DebugMessage("Removing wasn't a SUCCESS. Collection doesn't contain Inspector ID = " + xInspObj.InspectorID, Logging.MsgTypes.msgDebug, "XInspector.RemoveXInspector");
            }

            xInspObj = null;
        }

        public static void Init()
        {
            // create a list of special inspectors
            XInspector.mSpecialInspectors = new List<CXInspector>();
        }

        public static void Done()
        {
            Logging.DebugMessage("Dispose all special inspector handlers", Logging.MsgTypes.msgDebug, "XInspector.Done");

            // dispose the special inspectors
            if (XInspector.mSpecialInspectors != null)
            {
                // Clearing before dropping the reference also empties the list for any other
                // holder of it.
                XInspector.mSpecialInspectors.Clear();

                mSpecialInspectors = null;
            }

            // dispose the queue
            if (mInspectorQueue != null)
            {
                // The queue object stays allocated, so a later SetVariablesForNextNewInspector
                // reuses it.
                mInspectorQueue.Clear();
            }
        }

        // Search the VDOC in the mindful Inspector Collection
        public static CXInspector FindXInspectorEx(string fname)
        {
            Logging.DebugMessage("Looking for inspector for " + fname, Logging.MsgTypes.msgDebug, "XInspector.FindXInspectorEx");

            foreach (var oXInsp in XInspector.mSpecialInspectors)
            {
                // Entries without CustomVariables are skipped. The path match ignores case under
                // the invariant culture, so C:\Temp\A.msg equals c:\temp\a.msg.
                if (oXInsp.CustomVariables != null && string.Compare(oXInsp.CustomVariables.MSGFilePath, fname, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    Logging.DebugMessage("FOUND! InspectorID: " + oXInsp.InspectorID, Logging.MsgTypes.msgDebug, "XInspector.FindXInspectorEx");
                    // An inspector whose message close already ran counts as gone: null is
                    // returned and the search stops, even if a later entry has the same path.
                    if (oXInsp.MessageCloseAlreadyCalled)
                    {
                        return null;
                    }

                    return oXInsp;
                }
            }

            Logging.DebugMessage("Inspector not FOUND!", Logging.MsgTypes.msgDebug, "XInspector.FindXInspectorEx");
            // The default of a reference type is null, which matches the not-found result of
            // FindXInspector.
            return default(CXInspector);
        }
    }
}
