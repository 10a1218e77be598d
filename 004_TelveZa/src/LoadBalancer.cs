/*
 * Picks which web server to use for a location ID, working from a server list fetched over SOAP
 * and falling back to the global retrieve and archive servers in GlobalStuff. LoadLocations fills
 * mAllServers and, through FindAllLocations, mAllLocations. The Find* methods, ResolveUserEx and
 * GetServerSettings read that list and use the global defaults when it is null. IsServerOK keeps a
 * failure count and last good check time per server name in mStatusCheck so that repeated
 * availability probes are throttled. GetServerSettings fetches a settings XML with
 * LoadServerSettings and turns it into a ServerSettings object with ExtractServerSettings.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace TelveZa
{
    /// <summary>
    /// Holds the fetched server list, the derived location IDs, a cached working server per role
    /// and the per-server probe history; all of this lives on the instance and is replaced by
    /// LoadLocations or cleared by CleanLocations.
    /// </summary>
    class LoadBalancer
    {
        /// <summary>
        /// Reused only while its ServerName is non-empty and its LocationID equals the requested
        /// one. CleanLocations and LoadLocations reset it to an empty WebConnectionParameters
        /// rather than null, and the empty-name test treats that as no cache.
        /// </summary>
        WebConnectionParameters mLastAccessibleRetrieveServer;//last server by LoadBalancer-Logic, for which connection checked successfully
        /// <summary>
        /// Archive counterpart of mLastAccessibleRetrieveServer, with the same reuse and reset
        /// rules.
        /// </summary>
        WebConnectionParameters mLastAccessibleArchiveServer;
        /// <summary>
        /// Null means not loaded yet or cleared; every lookup method then falls back to
        /// GlobalStuff.mRetrieveServer and GlobalStuff.mArchiveServer. The order of entries is the
        /// order in which servers are tried.
        /// </summary>
        List<locationInfo> mAllServers;//all servers returned by ServerLocations.xml
        /// <summary>
        /// Distinct location IDs in order of first appearance in mAllServers, built by
        /// FindAllLocations; null after CleanLocations until rebuilt.
        /// </summary>
        public List<int> mAllLocations;//all LocationIDs we know of

        // this Hashtable contains the last check times for all servers we encounted (and their error counts)
        Hashtable mStatusCheck;

        /// <summary>
        /// Tries to find an accessible server, by order (1: Retrieve, 2: Archive)
        /// </summary>
        /// <returns></returns>
        public WebConnectionParameters FindAccessibleServer(int LOCATIONID)
        {
            // Retrieve has priority; the archive lookup is used only when no retrieve server with
            // a name is found.
            WebConnectionParameters server;
            server = FindAccessibleRetrieveServer(LOCATIONID);
            // FindAccessibleRetrieveServer returns null when neither a listed server nor the
            // default retrieve server answers. The archive lookup never returns null itself unless
            // GlobalStuff.mArchiveServer is null.
            if ((server == null) || (string.IsNullOrEmpty(server.ServerName)))
                server = FindAccessibleArchiveServer(LOCATIONID);
            return server;
        }

        /// <summary>
        /// Find the last successfully connected Retrieve, or default server (GlobalStuff.mRetrieveServer)
        /// </summary>
        /// <returns></returns>
        public WebConnectionParameters FindAccessibleRetrieveServer(int LOCATIONID)
        {
            // A cached server for another location is ignored, and a successful scan below
            // replaces it, so requests that alternate between location IDs rescan the list each
            // time.
            if ((mLastAccessibleRetrieveServer != null) && (!string.IsNullOrEmpty(mLastAccessibleRetrieveServer.ServerName)) && (mLastAccessibleRetrieveServer.LocationID == LOCATIONID))
                return mLastAccessibleRetrieveServer;

            // Check if the server can be contacted
            if (mAllServers == null)
            {
                // With no list, the default retrieve server is returned and cached without being
                // probed.
                Logging.DebugMessage("No server list was found", Logging.MsgTypes.msgError, "LoadBalancer.FindAccessibleRetrieveServer");
                mLastAccessibleRetrieveServer = GlobalStuff.mRetrieveServer;
                return GlobalStuff.mRetrieveServer;
            }

            // Entries are tried in list order, and the first retrieve-type entry of this location
            // that passes IsServerOK wins.
            foreach (locationInfo loc in mAllServers)
            {
                if ((loc.LOCATIONID == LOCATIONID) && (loc.ServerType == (int)PAMArchiveServerType.ServerType.InvenioRetrieve))//Retrieve Server
                {
                    // The probe object carries no location ID; IsServerOK tracks status only by
                    // ServerName, so that does not affect the result.
                    if (IsServerOK(new WebConnectionParameters(loc.ServerName, loc.LocationOptions)))
                    {
                        // Stored with its LOCATIONID so that the cache test at the top can match
                        // the next request for this location.
                        mLastAccessibleRetrieveServer = new WebConnectionParameters(loc.ServerName, loc.LocationOptions, loc.LOCATIONID);
                        return mLastAccessibleRetrieveServer;
                    }
                }
            
            }

            Logging.DebugMessage("No server is available from the list of locations", Logging.MsgTypes.msgDebug, "LoadBalancer.FindAccessibleRetrieveServer");
            // The default server is probed directly with MAIN.ServerAvailable, bypassing
            // IsServerOK's throttling; when it fails, null is returned and the cache keeps its
            // previous value, which lets FindAccessibleServer move on to the archive lookup.
            if (MAIN.ServerAvailable(GlobalStuff.mRetrieveServer))
            {
                mLastAccessibleRetrieveServer = GlobalStuff.mRetrieveServer;
                Logging.DebugMessage("Retrieve server", Logging.MsgTypes.msgDebug, "LoadBalancer.FindAccessibleRetrieveServer");
                return GlobalStuff.mRetrieveServer;
            }
            return null;
        }

        /// <summary>
        /// Find the last successfully connected Archive, or default server (GlobalStuff.mArchiveServer)
        /// </summary>
        /// <returns></returns>
        public WebConnectionParameters FindAccessibleArchiveServer(int locationID)
        {
            // Same cache rule as the retrieve lookup: reused only for a named server of the same
            // location.
            if ((mLastAccessibleArchiveServer != null) && (!string.IsNullOrEmpty(mLastAccessibleArchiveServer.ServerName)) && (mLastAccessibleArchiveServer.LocationID == locationID))
                return mLastAccessibleArchiveServer;

            // Check if the server can be contacted
            if (mAllServers == null)
            {
                Logging.DebugMessage("No server list was found", Logging.MsgTypes.msgError, "LoadBalancer.FindAccessibleArchiveServer");
                mLastAccessibleArchiveServer = GlobalStuff.mArchiveServer;
                return GlobalStuff.mArchiveServer;
            }
            // Scans archive-type entries of the requested location in list order, probing each
            // through IsServerOK.
            foreach (locationInfo loc in mAllServers)
            {
                if ((loc.LOCATIONID == locationID) && (loc.ServerType == (int)PAMArchiveServerType.ServerType.InvenioArchive))//Archive Server
                {
                    if (IsServerOK(new WebConnectionParameters(loc.ServerName, loc.LocationOptions)))
                    {
                        mLastAccessibleArchiveServer = new WebConnectionParameters(loc.ServerName, loc.LocationOptions, loc.LOCATIONID);
                        return mLastAccessibleArchiveServer;
                    }
                }
            
            }

            // Unlike the retrieve lookup, the default archive server is returned and cached
            // without any probe, which makes it the last resort in every case.
            Logging.DebugMessage("No server is available from the list of locations", Logging.MsgTypes.msgDebug, "LoadBalancer.FindAccessibleArchiveServer");
            mLastAccessibleArchiveServer = GlobalStuff.mArchiveServer;
            return GlobalStuff.mArchiveServer;
        }


        /// <summary>
        /// Is the server OK?
        /// </summary>
        /// <param name="server"></param>
        /// <returns>True if OK</returns>
        public bool IsServerOK(WebConnectionParameters server)
        {
            // Any exception during the check is logged and reported as false.
            try
            {
                // A null or unnamed server counts as not OK and leaves no entry in mStatusCheck.
                if (server == null)
                    return false;
                if (string.IsNullOrEmpty(server.ServerName))
                    return false;

                Logging.DebugMessage("Testing server: " + server.ServerName, Logging.MsgTypes.msgDebug, "LoadBalancer.IsServerOK");

                // Created on first use and kept for the life of the instance; entries are never
                // removed.
                if (mStatusCheck == null)
                {
                    mStatusCheck = new Hashtable();
                }

                // Entries are keyed by the WebConnectionParameters object first seen, but looked
                // up by scanning the values for an exact, case-sensitive ServerName match, so a
                // different object with the same name shares the entry. If several values match,
                // the last one scanned wins.
                locationInfo status = null;
                //retrieve the last status for this very server
                foreach (DictionaryEntry hashEntry in mStatusCheck)
                {
                    locationInfo li = (locationInfo)hashEntry.Value;
                    if (li.ServerName == server.ServerName) status = li;
                }
                if (status == null)
                {
                    // A new entry starts with no failures. Its LastConnection is whatever
                    // locationInfo leaves it as; if that is the DateTime default, the 120-second
                    // test below passes and the server is probed on this first call.
                    status = new locationInfo();
                    status.ErrorCount = 0;
                    status.ServerName = server.ServerName;
                    mStatusCheck.Add(server, status);
                }


                // After two failed probes in a row the server is reported down without contacting
                // it. Each such call adds one, so starting from 2 the ninth call brings the count
                // to 11 and triggers a real probe. If that probe fails, the count drops back to 2
                // and another nine calls pass before the next probe. The backoff counts calls, not
                // time.
                if (status.ErrorCount >= 2)
                {
                    Logging.DebugMessage("Server error count: " + status.ErrorCount, Logging.MsgTypes.msgDebug, "LoadBalancer.IsServerOK");
                    // if error count equals or greater than 2 don't recheck any time soon
                    status.ErrorCount++;

                    // if error count gets absurd, give the server the benefit of the doubt
                    // and reset everything (e.g. if the server actually really ain't reachable,
                    // we'd hammer on it too hard)
                    if (status.ErrorCount > 10)
                    {
                        // A successful late probe clears the count and stamps LastConnection, so
                        // the next two minutes of calls return true without probing.
                        if (MAIN.ServerAvailable(server))
                        {
                            Logging.DebugMessage("Server checked after errors, OK", Logging.MsgTypes.msgDebug, "LoadBalancer.IsServerOK");
                            status.ErrorCount = 0;
                            status.LastConnection = DateTime.Now;
                            return true;
                        }
                        Logging.DebugMessage("Server checked after errors, FAILED", Logging.MsgTypes.msgDebug, "LoadBalancer.IsServerOK");
                        status.ErrorCount = 2;//count again from start
                        return false;//still failed
                    }
                    else
                        return false;
                }

                // Abs makes a LastConnection in the future, for example after a clock change, also
                // count as stale. LastConnection is only stamped on success, so after a first
                // failure (count 1) the next call probes at once; a second failure brings the
                // count to 2 and starts the backoff above.
                if (System.Math.Abs((DateTime.Now - status.LastConnection).TotalSeconds) > 120)
                {
                    // check again if the last check is more than two minutes away
                    if (MAIN.ServerAvailable(server))
                    {
                        // Within the 120 seconds after a successful probe, the server is assumed
                        // reachable without any network call.
                        Logging.DebugMessage("Server checked, OK", Logging.MsgTypes.msgDebug, "LoadBalancer.IsServerOK");

                        // on sucessful connection, set status back
                        status.ErrorCount = 0;
                        status.LastConnection = DateTime.Now; // set the timestamp so that we don't check again right away, but after 2 minutes
                        return true;
                    }
                    else
                    {
                        // Failures leave LastConnection unchanged, so the stale-time test keeps
                        // passing and the next check depends only on ErrorCount.
                        Logging.DebugMessage("Server checked, FAILED", Logging.MsgTypes.msgDebug, "LoadBalancer.IsServerOK");

                        // error count gets increased (so that we don't check the server after only two minutes)
                        status.ErrorCount += 1;
                        return false;
                    }
                }
                else
                    return true;//last check was shortly before, so we assume it is still OK
            }
            catch (Exception ex)
            {
                // Errors from the status table or the probe are treated as not OK rather than
                // passed on to callers.
                Logging.DebugMessage("Failed to check servers. " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "LoadBalancer.IsServerOK");
                return false;
            }
        }

        /// <summary>
        /// Clean location entries
        /// </summary>
        public void CleanLocations()
        {
            // Clears the list so that every lookup falls back to the global defaults, and resets
            // both caches to empty objects, which the Find* methods treat as no cache.
            try
            {
                // Empty objects rather than null; the cache tests check both null and an empty
                // ServerName.
                mLastAccessibleArchiveServer = new WebConnectionParameters();
                mLastAccessibleRetrieveServer = new WebConnectionParameters();
                mAllServers = null;
                // ResolveUserEx rebuilds this from mAllServers on its next call; with mAllServers
                // null that rebuild yields an empty list.
                mAllLocations = null;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to clean location servers. " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "LoadBalancer.CleanLocations");
            }
        }

        /// <summary>
        /// Load server list from server
        /// </summary>
        /// <returns></returns>
        public bool LoadLocations()
        {
            // Returns true only when a usable list was obtained and mAllLocations was rebuilt; any
            // exception is logged and gives false.
            try
            {
                // Cached servers are dropped before reloading, so lookups after this call probe
                // the new list.
                mLastAccessibleArchiveServer = new WebConnectionParameters();
                mLastAccessibleRetrieveServer = new WebConnectionParameters();

                //SOAP
                GetLocationsWrapper loc = new GetLocationsWrapper();
                // The list is requested from the default retrieve server first and from the
                // default archive server only when that returns null.
                mAllServers = loc.SOAPGetLocationServers(GlobalStuff.mRetrieveServer);
                if (mAllServers == null)
                    mAllServers = loc.SOAPGetLocationServers(GlobalStuff.mArchiveServer);
                
                // The list counts as unusable when it is null, or has fewer than two entries while
                // the retrieve and archive defaults differ. For example, one entry with distinct
                // retrieve and archive servers fails, while one entry with identical servers
                // passes.
                if ((mAllServers == null) || (mAllServers.Count < 2 && !GlobalStuff.mRetrieveServer.Compare(GlobalStuff.mArchiveServer)))
                {
                    // Reads the configured server names so they can be compared with the servers
                    // currently in use.
                    string regRetrieveServer = Config.ReadRetrieveServer(true);
                    string regArchiveServer = Config.ReadArchiveServer(true);
                    string regProtocol = Config.ReadProtocol(true);
                    bool bRetrieveChanged = false, bArchiveChanged = false;

                    // A change is flagged only when the current server has a name and it differs
                    // from the configured one, ignoring case; an unset current server never
                    // triggers the prompt.
                    if ((GlobalStuff.mRetrieveServer != null) && !String.IsNullOrEmpty(GlobalStuff.mRetrieveServer.ServerName) && (String.Compare(GlobalStuff.mRetrieveServer.ServerName, regRetrieveServer, true) != 0))
                        bRetrieveChanged = true;
                    if ((GlobalStuff.mArchiveServer != null) && !String.IsNullOrEmpty(GlobalStuff.mArchiveServer.ServerName) && (String.Compare(GlobalStuff.mArchiveServer.ServerName, regArchiveServer, true) != 0))
                        bArchiveChanged = true;

                    if (bRetrieveChanged || bArchiveChanged)
                    {
                        // Ask if the changes should be used by addin
                        string regTitle = InternTxt.mProductName;
                        string regMsg = "";
                        // The prompt names the configured retrieve server when it changed,
                        // otherwise the archive server; when both changed, only the retrieve name
                        // is shown.
                        if (bRetrieveChanged)
                        {
                            regMsg = string.Format("{0} {1}",InternTxt.InternationalizeValue("992"), regRetrieveServer);
                        }
                        else
                        {
                            regMsg = string.Format("{0} {1}", InternTxt.InternationalizeValue("992"), regArchiveServer);
                        }

                        // Replace product name in applicable captions
                        regMsg = regMsg.Replace("*", regTitle);

                        string regMessage = regMsg + "\n" + InternTxt.InternationalizeValue("993");
                        // A modal Yes/No dialog; answering No keeps the current servers and
                        // whatever list was fetched.
                        DialogResult UserAnswer = Nornenia.UI.PamMsgBox.Show(regMessage, regTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (UserAnswer == DialogResult.Yes)
                        {
                            // Both defaults are rebuilt from the configured names with
                            // GlobalStuff.mProtocol, even when only one of them differed.
                            GlobalStuff.mRetrieveServer = new WebConnectionParameters(regRetrieveServer, GlobalStuff.mProtocol);
                            GlobalStuff.mArchiveServer = new WebConnectionParameters(regArchiveServer, GlobalStuff.mProtocol);
                            //Update properties
                            Config.WriteRetrieveServer(regRetrieveServer, false);
                            // The accepted names are written back to the configuration before the
                            // list is fetched again from the new servers.
                            Config.WriteArchiveServer(regArchiveServer, false);

                            // Same retrieve-then-archive order as the first fetch, now against the
                            // accepted servers.
                            mAllServers = loc.SOAPGetLocationServers(GlobalStuff.mRetrieveServer);
                            if (mAllServers == null)
                                mAllServers = loc.SOAPGetLocationServers(GlobalStuff.mArchiveServer);
                        }
                    }
                }

                // Same usability test as above, applied after a possible reload. On failure
                // mAllServers keeps whatever was fetched, possibly a one-entry list, and
                // mAllLocations is left as it was.
                if ((mAllServers == null) || (mAllServers.Count < 2 && !GlobalStuff.mRetrieveServer.Compare(GlobalStuff.mArchiveServer)))
                {
                    return false;
                }

                // mAllLocations is rebuilt only after a list passes the test.
                FindAllLocations();
                return true;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to load list of location servers. " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "LoadBalancer.LoadLocations");
                return false;
            }
        }


        /// <summary>
        /// Find all locations available
        /// </summary>
        private void FindAllLocations()
        {
            // Errors are logged and leave mAllLocations as far as it was built.
            try
            {
                Logging.DebugMessage("Looking for locations", Logging.MsgTypes.msgDebug, "LoadBalancer.FindAllLocations");

                // Replaced on each call. For servers with IDs 1, 2, 1, 3 the result is [1, 2, 3].
                // If mAllServers is null, the loop throws, the catch logs it, and the new empty
                // list remains.
                mAllLocations = new List<int>();
                foreach (locationInfo loc in mAllServers)
                {
                    if (!mAllLocations.Contains(loc.LOCATIONID))
                        mAllLocations.Add(loc.LOCATIONID);
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "LoadBalancer.FindAllLocations");
            }
        }

        /// <summary>
        /// Find LOCATION ID by server lists, based on LOCATIONS.XML. This should be called after the servers has been retrieved
        /// </summary>
        /// <param name="server1">Retrieve server to be checked from list</param>
        /// <param name="server2">Archive server to be checked from list</param>
        /// <returns></returns>
        public int FindDefaultLocationID(WebConnectionParameters server1, WebConnectionParameters server2)
        {
            // -1 marks not found; it is never returned, because both the no-match case and the
            // error case turn it into 1.
            int retVal = -1;

            try
            {
                // The whole list is scanned without stopping. Later matches overwrite earlier
                // ones, and within one entry a retrieve-name match overrides an archive-name
                // match. Example: entries (loc 1, archive name) then (loc 2, retrieve name) give
                // server2.LocationID = 1, server1.LocationID = 2, and a return value of 2.
                foreach (locationInfo loc in mAllServers)
                {
                    if (String.Compare(loc.ServerName, server2.ServerName, true) == 0)
                    {
                        Logging.DebugMessage("LOCATIONID = " + loc.LOCATIONID + " detected by archive server >> " + server2.ServerName, Logging.MsgTypes.msgDebug, "LoadBalancer.FindDefaultLocationID");
                        // The LocationID is written into the caller's server objects as a side
                        // effect.
                        server2.LocationID = loc.LOCATIONID;
                        retVal = loc.LOCATIONID;
                    }

                    if (String.Compare(loc.ServerName, server1.ServerName, true) == 0)
                    {
                        Logging.DebugMessage("LOCATIONID = " + loc.LOCATIONID + " detected by retrieve server >> " + server1.ServerName, Logging.MsgTypes.msgDebug, "LoadBalancer.FindDefaultLocationID");
                        server1.LocationID = loc.LOCATIONID;
                        retVal = loc.LOCATIONID;
                    }
                }

                // When neither name appears in the list, the caller's server objects keep their
                // LocationID and location 1 is returned.
                if (retVal == -1)
                {
                    Logging.DebugMessage("No matching server was found. The default locationid 1 will be used.", Logging.MsgTypes.msgError, "LoadBalancer.FindDefaultLocationID");
                    retVal = 1;
                }

                return retVal;
            }
            catch (Exception ex)
            {
                // A null list or null server argument throws here and also yields location 1.
                Logging.DebugMessage("Failed to locate server name in the locations list. " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "LoadBalancer.FindDefaultLocationID");
                retVal = 1;
                return retVal;
            }
        }

        /// <summary>
        /// Searches for the user's mailboxes across servers and returns the first non-empty result,
        /// with userServer set to the server that answered; null means nothing was found, an error
        /// occurred, or a resolver asked to abort.
        /// </summary>
        public List<mailboxInfo> ResolveUserEx(resolveInfo objInput, ref WebConnectionParameters userServer, ref string errorText)
        {
            try
            {
                // errorText is passed by ref to every resolver call, so it ends up holding the
                // text from the last call made.
                errorText = "";
                Logging.DebugMessage("Resolving user", Logging.MsgTypes.msgDebug, "LoadBalancer.ResolveUserEx");
                // After CleanLocations, this rebuild runs against a null list and leaves
                // mAllLocations empty, so the search of other locations below does nothing.
                if (mAllLocations == null)
                {
                    Logging.DebugMessage("Find all locations", Logging.MsgTypes.msgDebug, "LoadBalancer.ResolveUserEx");
                    FindAllLocations();
                }


                
                List<WebConnectionParameters> serverList = new List<WebConnectionParameters>(); ;
                bool bAbort;

                // This call only checks whether the default location has any servers of either
                // type. With no list loaded, FindServerList returns the two defaults, so the count
                // is 2, not 0.
                serverList = FindServerList(GlobalStuff.mDefaultLocationID, true, true);
                Logging.DebugMessage("Found servers: " + serverList.Count, Logging.MsgTypes.msgDebug, "LoadBalancer.ResolveUserEx");
                ResolveUserWrapper resolver = new ResolveUserWrapper();
                // With no listed servers, the defaults are queried directly: retrieve first, then
                // archive only when retrieve gives nothing.
                if (serverList.Count == 0)
                {
                    List<mailboxInfo> mailboxes = resolver.ResolveUser(objInput, GlobalStuff.mRetrieveServer, ref errorText, GlobalStuff.mDefaultLocationID, out bAbort);
                    // A resolver that sets bAbort ends the whole search with null, even if other
                    // servers remain untried.
                    if (bAbort)
                        return null;
                    // userServer is set even when the retrieve result is empty; the archive
                    // attempt then overwrites it, and the archive result is returned whether or
                    // not it is empty.
                    userServer = GlobalStuff.mRetrieveServer;
                    if (mailboxes == null || mailboxes.Count == 0)
                    {
                        mailboxes = resolver.ResolveUser(objInput, GlobalStuff.mArchiveServer, ref errorText, GlobalStuff.mDefaultLocationID, out bAbort);
                        if (bAbort)
                            return null;
                        userServer = GlobalStuff.mArchiveServer;
                    }
                    return mailboxes;
                }

                //check all servers for the user
                serverList = FindServerList(GlobalStuff.mDefaultLocationID, false, true);
                foreach (WebConnectionParameters website in serverList)
                {
                    Logging.DebugMessage("Loop", Logging.MsgTypes.msgDebug, "LoadBalancer.ResolveUserEx");
                    List<mailboxInfo> mailboxes = resolver.ResolveUser(objInput, website, ref errorText, GlobalStuff.mDefaultLocationID, out bAbort);
                    if (bAbort)
                        return null;
                    if (mailboxes != null && mailboxes.Count > 0)
                    {
                        Logging.DebugMessage("Loop OK", Logging.MsgTypes.msgDebug, "LoadBalancer.ResolveUserEx");
                        userServer = website;
                        return mailboxes;
                    }
                }
                // Archive servers of the default location are tried only after every retrieve
                // server there returned nothing.
                serverList = FindServerList(GlobalStuff.mDefaultLocationID, true, false);
                foreach (WebConnectionParameters website in serverList)
                {
                    Logging.DebugMessage("Loop", Logging.MsgTypes.msgDebug, "LoadBalancer.ResolveUserEx");
                    List<mailboxInfo> mailboxes = resolver.ResolveUser(objInput, website, ref errorText, GlobalStuff.mDefaultLocationID, out bAbort);
                    if (bAbort)
                        return null;
                    if (mailboxes != null && mailboxes.Count > 0)
                    {
                        Logging.DebugMessage("Loop OK", Logging.MsgTypes.msgDebug, "LoadBalancer.ResolveUserEx");
                        userServer = website;
                        return mailboxes;
                    }
                }
                Logging.DebugMessage("Checking different locations", Logging.MsgTypes.msgDebug, "LoadBalancer.ResolveUserEx");
                // Other locations are then tried in mAllLocations order, retrieve servers before
                // archive servers, and each resolver call is passed that location's ID rather than
                // the default.
                foreach (int locid in mAllLocations)
                {
                    if (locid != GlobalStuff.mDefaultLocationID)
                    {
                        Logging.DebugMessage("Looking for server list", Logging.MsgTypes.msgDebug, "LoadBalancer.ResolveUserEx");
                        serverList = FindServerList(locid, false, true);
                        foreach (WebConnectionParameters website in serverList)
                        {
                            List<mailboxInfo> mailboxes = resolver.ResolveUser(objInput, website, ref errorText, locid, out bAbort);
                            if (bAbort)
                                return null;
                            
                            if (mailboxes != null && mailboxes.Count > 0)
                            {
                                userServer = website;
                                return mailboxes;
                            }
                        }
                        serverList = FindServerList(locid, true, false);
                        foreach (WebConnectionParameters website in serverList)
                        {
                            List<mailboxInfo> mailboxes = resolver.ResolveUser(objInput, website, ref errorText, locid, out bAbort);
                            if (bAbort)
                                return null;

                            if (mailboxes != null && mailboxes.Count > 0)
                            {
                                userServer = website;
                                return mailboxes;
                            }
                        }
                    }
                }
                // userServer is left unchanged when no server returned mailboxes.
                return null;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error = " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "LoadBalancer.ResolveUserEx");
                return null;
            }
        }

        /// <summary>
        /// Returns servers of the requested location filtered by type. Entries whose name matches
        /// the current default server of the same type (ignoring case) are inserted at the front;
        /// others are appended in list order. Example: retrieve entries R1, R2 with R2 as the
        /// default give [R2, R1]. The returned objects carry no location ID.
        /// </summary>
        public List<WebConnectionParameters> FindServerList(int LOCATIONID, bool bArchive, bool bRetrieve)
        {
            var servers = new List<WebConnectionParameters>();
            // With no list loaded, both defaults are returned whatever the location and type flags
            // are.
            if (mAllServers == null)
            {
                Logging.DebugMessage("No server list was found", Logging.MsgTypes.msgError, "LoadBalancer.FindServerList");
                servers.Add(GlobalStuff.mRetrieveServer);
                servers.Add(GlobalStuff.mArchiveServer);
                return servers;
            }

            foreach (locationInfo loc in mAllServers)
            {
                if (loc.LOCATIONID == LOCATIONID)
                {
                    if (bRetrieve && (loc.ServerType == (int)PAMArchiveServerType.ServerType.InvenioRetrieve))
                    {
                        Logging.DebugMessage("# " + loc.LOCATIONID + " | " + loc.ServerName + " | " + loc.ServerType, Logging.MsgTypes.msgDebug, "LoadBalancer.FindServerList");
                        // With both flags set, a matching archive server inserted later goes ahead
                        // of a matching retrieve server, because every Insert(0) pushes earlier
                        // entries back.
                        if (GlobalStuff.mRetrieveServer != null && !String.IsNullOrEmpty(GlobalStuff.mRetrieveServer.ServerName) && String.Compare(GlobalStuff.mRetrieveServer.ServerName, loc.ServerName, true) == 0)
                            servers.Insert(0, new WebConnectionParameters(loc.ServerName, loc.LocationOptions));
                        else
                            servers.Add(new WebConnectionParameters(loc.ServerName, loc.LocationOptions));
                    }
                    if (bArchive && (loc.ServerType == (int)PAMArchiveServerType.ServerType.InvenioArchive))
                    {
                        Logging.DebugMessage("# " + loc.LOCATIONID + " | " + loc.ServerName + " | " + loc.ServerType, Logging.MsgTypes.msgDebug, "LoadBalancer.FindServerList");
                        if (GlobalStuff.mArchiveServer != null && !String.IsNullOrEmpty(GlobalStuff.mArchiveServer.ServerName) && String.Compare(GlobalStuff.mArchiveServer.ServerName, loc.ServerName, true) == 0)
                            servers.Insert(0, new WebConnectionParameters(loc.ServerName, loc.LocationOptions));
                        else
                            servers.Add(new WebConnectionParameters(loc.ServerName, loc.LocationOptions));
                    }

                }
            }

            return servers;
        }


        /// <summary>
        /// Returns the list's own locationInfo objects of every server type for the location, so
        /// changes to them also affect mAllServers. Returns an empty list when nothing is loaded.
        /// </summary>
        public List<locationInfo> FindServerListEx(int LOCATIONID)
        {
            var servers = new List<locationInfo>();
            if (mAllServers == null)
            {
                Logging.DebugMessage("No server list was found", Logging.MsgTypes.msgError, "LoadBalancer.FindServerListEx");
                return servers;
            }

            foreach (locationInfo loc in mAllServers)
            {
                if (loc.LOCATIONID == LOCATIONID)
                {
                    servers.Add(loc);
                }
            }
            return servers;
        }

        /// <summary>
        /// Tries sources in this order: the connected server, when the location is the default and
        /// it passes IsServerOK; then the location's retrieve servers and then its archive servers,
        /// each gated by IsServerOK; and last the two defaults, which are not probed. Status checks
        /// and lookups go through GlobalStuff.mBalancer, not this instance.
        /// </summary>
        public ServerSettings GetServerSettings(int locationID)
        {
            try
            {
                string sSettings = "";
                var servers = new List<WebConnectionParameters>();
                bool bFound = false;

                if (GlobalStuff.mDefaultLocationID == locationID && GlobalStuff.mBalancer.IsServerOK(GlobalStuff.mConnectedServer))
                {
                    // LoadServerSettings reports every failure as an empty string, so a non-empty
                    // result is the only success signal used here.
                    sSettings = LoadServerSettings(GlobalStuff.mConnectedServer);
                    if (sSettings.Length > 0)
                    {
                        bFound = true;
                    }
                }

                if (!bFound)
                {
                    // Servers that IsServerOK currently reports down are skipped without a
                    // request.
                    servers = GlobalStuff.mBalancer.FindServerList(locationID, false, true);
                    if (servers.Count > 0)
                    {
                        foreach (WebConnectionParameters myServer in servers)
                        {
                            if (GlobalStuff.mBalancer.IsServerOK(myServer))
                            {
                                sSettings = LoadServerSettings(myServer);
                                if (sSettings.Length > 0)
                                {
                                    bFound = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (!bFound)
                {
                    servers = GlobalStuff.mBalancer.FindServerList(locationID, true, false);
                    if (servers.Count > 0)
                    {
                        foreach (WebConnectionParameters myServer in servers)
                        {
                            if (GlobalStuff.mBalancer.IsServerOK(myServer))
                            {
                                sSettings = LoadServerSettings(myServer);
                                if (sSettings.Length > 0)
                                {
                                    bFound = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (!bFound)
                {
                    // The defaults are queried even if probes just marked them down, as a final
                    // attempt.
                    sSettings = LoadServerSettings(GlobalStuff.mRetrieveServer);
                    if (sSettings.Length == 0)
                    {
                        sSettings = LoadServerSettings(GlobalStuff.mArchiveServer);
                    }
                }

                // If every source failed, an empty string reaches ExtractServerSettings, which
                // cannot parse it and returns null. Setting LocationID on null then throws, and
                // the catch below returns null, so callers get null when no settings were found.
                ServerSettings ss = ExtractServerSettings(sSettings);
                ss.LocationID = locationID;
                return ss;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "LoadBalancer.GetServerSettings");
                return null;
            }
        }

        /// <summary>
        /// Returns the outer XML of the server's Settings element, or of a faultstring element when
        /// Settings is absent; returns an empty string on any failure. The error text of a failure
        /// is also kept in GlobalStuff.mConnectionErrorStackTrace.
        /// </summary>
        public string LoadServerSettings(WebConnectionParameters myServerName)
        {
            //need to check which is the used protocol for connection
            string strRequestResult = "";
            string strURL = "";

            try
            {
                // A server without a protocol or name cannot form a URL, so it is rejected before
                // any request is made.
                if (myServerName == null || string.IsNullOrEmpty(myServerName.Protocol) || string.IsNullOrEmpty(myServerName.ServerName))
                {
                    Logging.DebugMessage("ERROR: Unknown server", Logging.MsgTypes.msgError, "LoadBalancer.LoadServerSettings");
                    return "";
                }
                strURL = myServerName.Protocol + "://" + myServerName.ServerName + "/exchangePAMWS/exchangePAMWS.asmx";
                //SOAP Call, checking all error situations and returns values
                using (TelveZa.PAM4ExchangeService.exchangePAMService svc = new TelveZa.PAM4ExchangeService.exchangePAMService())
                {
                    svc.Url = strURL;
                    // The credential cache is shared through GlobalStuff and gets one NTLM entry
                    // per URL, added only if missing, using GlobalStuff.netCreds. On first use it
                    // is created with the default credentials.
                    if (GlobalStuff.creds != null)
                    {
                        if (GlobalStuff.creds.GetCredential(new Uri(strURL), "NTLM") == null)
                            GlobalStuff.creds.Add(new Uri(strURL), "NTLM", GlobalStuff.netCreds);
                    }
                    else
                    {
                        GlobalStuff.netCreds = GlobalStuff.DefaultNetCreds;
                        GlobalStuff.creds = new System.Net.CredentialCache();
                        GlobalStuff.creds.Add(new Uri(strURL), "NTLM", GlobalStuff.netCreds);
                    }
                    // The same cache is used for the service and for the default proxy, and
                    // PreAuthenticate sends credentials with the first request.
                    svc.Credentials = GlobalStuff.creds;
                    svc.Proxy = System.Net.WebRequest.DefaultWebProxy;
                    svc.Proxy.Credentials = GlobalStuff.creds;
                    svc.PreAuthenticate = true;
                    strRequestResult = svc.ReadServerConfiguration();
                }

                System.Xml.XmlDocument xmlImport = new System.Xml.XmlDocument();
                xmlImport.LoadXml(strRequestResult);

                // The // path matches a Settings element at any depth in the response.
                System.Xml.XmlNode locationNode = xmlImport.SelectSingleNode("//Settings");
                if (locationNode == null)
                {
                    Logging.DebugMessage("no result node, look for faultstring", Logging.MsgTypes.msgDebug, "LoadBalancer.LoadServerSettings");
                    locationNode = xmlImport.SelectSingleNode("//faultstring");
                }

                if (locationNode == null)
                {
                    Logging.DebugMessage("no result node, nor faultstring node was found", Logging.MsgTypes.msgError, "LoadBalancer.LoadServerSettings");
                    return "";
                }
                Logging.DebugMessage("result or faultstring was found", Logging.MsgTypes.msgDebug, "LoadBalancer.LoadServerSettings");
                // When only a faultstring was found, its XML is returned as a non-empty result.
                // ExtractServerSettings then finds none of its nodes and yields default settings:
                // no Unicode, one default retention, search type 0, and no public folder data.
                strRequestResult = locationNode.OuterXml;
                locationNode = null;
                xmlImport = null;

                Logging.DebugMessage("return str = " + strRequestResult, Logging.MsgTypes.msgDebug, "LoadBalancer.LoadServerSettings");
                return strRequestResult;
            }
            catch (System.Net.WebException ex)
            {
                GlobalStuff.mConnectionErrorStackTrace = Logging.FormatError(ex);
                // Without an HTTP response (for example, the host cannot be reached), the request
                // fails at once with no credential prompt.
                if (ex.Response == null)
                {
                    Logging.DebugMessage("Failed to connect to the server. Error = " + Logging.FormatError(ex) + ", Result = " + strRequestResult, Logging.MsgTypes.msgError, "GetLocationsWrapper.SOAPGetLocationServers");
                    return "";
                }
                else
                {
                    // Protocol errors other than 401 end with an empty result; only a 401 (or a
                    // status of OK) goes on to the credential prompt below.
                    if (ex.Status == System.Net.WebExceptionStatus.ProtocolError)
                    {
                        System.Net.HttpWebResponse hwr = ex.Response as System.Net.HttpWebResponse;
                        if (hwr.StatusCode != System.Net.HttpStatusCode.OK && hwr.StatusCode != System.Net.HttpStatusCode.Unauthorized)
                        {
                            Logging.DebugMessage("Wrong status returned >> Status code = " + Convert.ToInt32(hwr.StatusCode).ToString() + Logging.FormatError(ex) + ", Result = " + strRequestResult, Logging.MsgTypes.msgError, "GetLocationsWrapper.SOAPGetLocationServers");
                            return "";
                        }
                    }
                    else
                    {
                        Logging.DebugMessage("Failed to connect to the server. Error = " + Logging.FormatError(ex) + ", Result = " + strRequestResult, Logging.MsgTypes.msgError, "GetLocationsWrapper.SOAPGetLocationServers");
                        return "";
                    }
                    // GlobalStuff.connectionCount limits prompts across recursive retries.
                    // Successive 401s raise it to 1, 2 and 3 with a dialog each time; the fourth
                    // raises it to 4, which resets it to 0 and returns empty. A successful retry
                    // does not reset it here.
                    GlobalStuff.connectionCount++;
                    //if error says Proxy Authentication Required
                    if (GlobalStuff.connectionCount <= 3)
                    {
                        Logging.DebugMessage("Failed to connect to the server. Error = " + Logging.FormatError(ex) + ", Result = " + strRequestResult, Logging.MsgTypes.msgError, "GetLocationsWrapper.SOAPGetLocationServers");

                        // The fInfo form is hidden while the authentication dialog is shown, and
                        // shown again only when the dialog was neither accepted nor cancelled.
                        if (GlobalStuff.fInfo != null)
                            GlobalStuff.fInfo.Visible = false;

                        bool cancel;
                        if (Connect.ShowAuthenticationDialog(strURL, ex, out cancel))
                        {
                            // Accepted credentials lead to a full retry of this method, which may
                            // prompt again on another 401.
                            return LoadServerSettings(myServerName);
                        }
                        else if (cancel)
                        {
                            // Cancelling resets the prompt counter so that the next request can
                            // prompt again.
                            GlobalStuff.connectionCount = 0;
                            return "";
                        }

                        if (GlobalStuff.fInfo != null)
                            GlobalStuff.fInfo.Visible = true;
                    }
                    else
                    {
                        GlobalStuff.connectionCount = 0;
                        return "";
                    }
                }
                // Reached when the dialog was neither accepted nor cancelled; the request counts
                // as failed.
                return "";//done checking Credentials
            }
            catch (Exception ex)
            {
                // Any other error, including unparsable XML, is recorded globally, logged, and
                // returned as an empty string.
                GlobalStuff.mConnectionErrorStackTrace = Logging.FormatError(ex);
                Logging.DebugMessage("Error = " + Logging.FormatError(ex) + ", Result = " + strRequestResult, Logging.MsgTypes.msgError, "LoadBalancer.LoadServerSettings");
                return "";
            }
        }

        /// <summary>
        /// Parses a Settings XML string into ServerSettings. Errors in the general, retention or
        /// search parts make the whole result null; errors in the public folder part are logged and
        /// return the object with the fields already filled.
        /// </summary>
        public ServerSettings ExtractServerSettings(string str)
        {
            try
            {
                ServerSettings ss = new ServerSettings();
                System.Xml.XmlDocument xmlImport = new System.Xml.XmlDocument();
                xmlImport.LoadXml(str);

                // Any non-zero number enables Unicode messages; a missing node disables them, and
                // non-numeric text throws and makes the result null.
                System.Xml.XmlNode reggednode = xmlImport.SelectSingleNode("//Settings/General/MAPIUNICODE");
                if (reggednode != null)
                {
                    if (Convert.ToInt32(reggednode.InnerText) == 0)
                        ss.mUSEUNICODEMSG = false;
                    else
                        ss.mUSEUNICODEMSG = true;
                }
                else
                    ss.mUSEUNICODEMSG = false;

                ss.retentions = new List<retentionCategory>();
                // Each Retention must have RETCATID, NAME and DESCRIPTION children. A missing
                // child makes the indexer return null, the access throws, and the whole method
                // returns null.
                System.Xml.XmlNodeList retList = xmlImport.SelectNodes("//Settings/Retentions/Retention");
                if (retList.Count > 0)
                {
                    foreach (System.Xml.XmlNode retnode in retList)
                    {
                        retentionCategory ret = new retentionCategory();
                        ret.ID = Convert.ToInt32(retnode["RETCATID"].InnerText);
                        ret.Name = retnode["NAME"].InnerText;
                        ret.Description = retnode["DESCRIPTION"].InnerText;
                        ss.retentions.Add(ret);
                    }
                }
                else
                {
                    // When no retention is listed, a single placeholder category with ID -1 is
                    // added, so the list is never empty on success.
                    retentionCategory ret = new retentionCategory();
                    ret.ID = -1;
                    ret.Name = "<Default>";
                    ret.Description = "Default Retention Category";
                    ss.retentions.Add(ret);
                }

                // A missing FulltextType means search type 0; non-numeric text throws and makes
                // the result null.
                System.Xml.XmlNode reggednode2 = xmlImport.SelectSingleNode("//Settings/Search/FulltextType");
                if (reggednode2 == null)
                {
                    Logging.DebugMessage("FulltextType node not found >> ", Logging.MsgTypes.msgInformation, "LoadBalancer.ExtractServerSettings");
                    ss.SearchType = 0;
                }
                else
                    ss.SearchType = Convert.ToInt32(reggednode2.InnerText);

                System.Xml.XmlNode searchNode;
                //DB Fulltext
                if (ss.SearchType == 0)
                {
                    searchNode = xmlImport.SelectSingleNode("//Settings/Search/Normal");
                }//DB Exalead
                else if (ss.SearchType == 1)
                {
                    // The paths start with //, so they search the whole document even though they
                    // are evaluated from the FulltextType node.
                    searchNode = reggednode2.SelectSingleNode("//Settings/Search/Exalead/ExaleadSearchURL");
                    if (searchNode != null)
                    {
                        ss.ExaleadSearchURL = searchNode.InnerText;
                    }
                    searchNode = reggednode2.SelectSingleNode("//Settings/Search/Exalead/ExaleadSearchType");
                    if (searchNode != null)
                    {
                        ss.ExaleadSearchType = Convert.ToInt32(searchNode.InnerText);
                    }
                }
                
                Logging.DebugMessage("FULLTEXTTYPE = " + ss.SearchType, Logging.MsgTypes.msgInformation, "LoadBalancer.ExtractServerSettings");
                if (ss.SearchType == 1)
                {
                    Logging.DebugMessage("EXALEADSEARCHURL = " + ss.ExaleadSearchURL, Logging.MsgTypes.msgInformation, "LoadBalancer.ExtractServerSettings");
                    Logging.DebugMessage("EXALEADSEARCHTYPE = " + ss.ExaleadSearchType, Logging.MsgTypes.msgInformation, "LoadBalancer.ExtractServerSettings");
                }

                // The nested try keeps public folder parsing errors from discarding the settings
                // already extracted above.
                try
                {
					System.Xml.XmlNode publicFolderNode = xmlImport.SelectSingleNode("//Settings/PublicFolders");
					if (publicFolderNode != null)
					{
						System.Xml.XmlAttributeCollection attributes = publicFolderNode.Attributes;
						if ((attributes != null) && (attributes.Count > 0))
						{
							foreach(System.Xml.XmlAttribute a in attributes)
							{
								if (a.Name == "Enabled")
								{
									// Convert.ToBoolean accepts only "True" or "False" in any
									// case; other text throws into the catch below.
									ss.PFEnabled = Convert.ToBoolean(a.Value);
								}
								if (a.Name == "Owner")
								{
									ss.PFOwner = Convert.ToInt32(a.Value);
								}
							}
						}

						if (publicFolderNode.HasChildNodes)
						{
							// Both DisabledLocations and Owners children must exist when
							// PublicFolders has children; if either is missing, the indexer
							// returns null, the access throws, and the catch below skips the
							// remaining public folder parsing.
							string disabled = publicFolderNode["DisabledLocations"].InnerXml;
							string owners = publicFolderNode["Owners"].InnerXml;

							if (!string.IsNullOrEmpty(disabled))
							{
								// Values are separated by pipes and non-numeric ones are skipped,
								// so "2|x|5" adds 2 and 5.
								string[] results = disabled.Split('|');
								for(int i = 0; i<results.Length; i++)
								{
									int value = 0;
									if (int.TryParse(results[i], out value))
										ss.PFDisabledLocations.Add(value);
								}
							}
							if (!string.IsNullOrEmpty(owners))
							{
								// Splitting on both pipes and semicolons gives a flat list read as
								// location and mailbox pairs: "1;10|2;20" becomes 1, 10, 2, 20 and
								// yields owners (1, 10) and (2, 20). An odd count makes
								// results[i+1] go out of range; the catch below logs it and keeps
								// the owners already added.
								string[] results = owners.Split('|',';');
								for(int i = 0; i<results.Length; i=i+2)
								{
									int value = 0;
									PublicFolderOwner po = new PublicFolderOwner();
									// A value that is not numeric leaves that field at the initial
									// value PublicFolderOwner gives it, and the owner is still
									// added.
									if (int.TryParse(results[i], out value))
										po.LocationID = value;
									if (int.TryParse(results[i+1], out value))
										po.MBXID = value;

									ss.PFOwners.Add(po);
								}
							}
						}
					}
					else
					{
						Logging.DebugMessage("Public folder settings not exists", Logging.MsgTypes.msgDebug, "LoadBalancer.ExtractServerSettings");
					}
				}
				catch (Exception ex)
				{
					Logging.DebugMessage("Error while extracting public folder's server settings = " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "LoadBalancer.ExtractServerSettings");
				}

                return ss;
            }
            catch (Exception ex)
            {
                // Returning null here lets GetServerSettings detect a settings string that could
                // not be parsed.
                Logging.DebugMessage("Error while extracting server settings = " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "LoadBalancer.ExtractServerSettings");
                return null;
            }
        }
    }
}
