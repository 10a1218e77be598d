/*
 * Reads and writes the add-in's settings in the Windows registry, stores them in the shared fields
 * of GlobalStuff, and works out whether Outlook is connected. Most readers look first under the
 * current-user key. They may then fall back to the local-machine key or an older current-user key,
 * and a value found at the old key is moved into the new one and deleted there.
 * CheckUserRegistryKeys fills in missing current-user values from machine settings or built-in
 * defaults, and ReadBasicConfiguration reads them into GlobalStuff, with LoadCache last to set up
 * the cache folders for the current MAPI profile. The online checks take the Exchange connection
 * mode from the Outlook session, or from the Redemption session in GlobalStuff.mRDOSession when
 * that fails, and the Write and Save methods store single values back, flags mostly as DWORD 0 or
 * 1.
 */
using System;
using Microsoft.Win32;
using System.Collections;
using Microsoft.Office.Interop.Outlook;
using System.IO;
using System.Security.Cryptography;
using System.Globalization;
using System.Reflection;
using Exception = System.Exception;

namespace TelveZa
{
    /// <summary>
    /// Holds the Add In's configuration tasks.
    /// </summary>
    static class Config
    {

        // The add-In's main registry settings location.
        public const string reg_old_path = @"\SOFTWARE\Galmetor & Zenvano\PAM-Storage3\PamExchange";
        /// <summary>
        /// Both paths start with a backslash so they can be appended to a hive name from
        /// GlobalStuff.RegistryHives for Registry.GetValue and SetValue. DeleteRegistryKey trims
        /// that backslash because RegistryKey.OpenSubKey takes a path relative to the hive.
        /// </summary>
        public const string reg_path = @"\SOFTWARE\Brabefen\PAM4Exchange Outlook Addin";

        /// <summary>
        /// Name of the value that ReadXServerName reads from the local-machine key only. Its result
        /// is the last fallback for RETRIEVESERVER and ARCHIVESERVER.
        /// </summary>
        public const string key_xservername = "XServerName";

        /// <summary>
        /// Returned by ReadAddinFullTextSearchTimeout when the registry holds no DWORD. It is also
        /// written to the current-user key the first time the value is missing.
        /// </summary>
        public const int DEFAULT_FULL_TEXT_SEARCH_TIMEOUT = 120000;

        /// <summary>
        /// Figure out the debug level from the registry configuration. Returns 0 if no level is configured.
        /// </summary>
        /// <returns></returns>
        public static int GetDebugLevel()
        {
            // Any exception is caught below and yields level 0. One example is Convert.ToInt32 on
            // a text value that is not a number, such as "high".
            try
            {
                // The lookup order is the current user, then the old current-user path, then the
                // local machine. A value found at the old path is copied to the current-user path
                // and deleted there.
                object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "DebugLevel", null);
                if (RegValue == null)
                {
                    RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_old_path, "DebugLevel", null);
                    if (RegValue == null)
                    {
                        RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_LOCAL_MACHINE + reg_path, "DebugLevel", null);
                    }
                    else
                    {
                        // SetValue without a kind infers it from the .NET type, so an int from the
                        // old path is stored as a DWORD and a string as REG_SZ.
                        Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "DebugLevel", RegValue);
                        DeleteRegistryKey("DebugLevel", reg_old_path);
                    }
                }
                // The value is logged before conversion, so a missing value shows as an empty
                // level in the log.
                Logging.DebugMessage($"= DebugLevel = {RegValue}", Logging.MsgTypes.msgInformation, "Configuration.GetDebugLevel");
                if (RegValue != null)
                {
                    // A DWORD arrives as an int and a REG_SZ such as "3" is parsed, so both give
                    // 3.
                    return Convert.ToInt32(RegValue);
                }
                return 0;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error loadeding debug level " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "Config.GetDebugLevel");
                return 0;
            }
        }


        /// <summary>
        /// Read basic settings like cache location, connection etc.
        /// </summary>
        public static void ReadBasicConfiguration()
        {
            // All steps share one try, so the first exception leaves every later field at its
            // earlier value. The order matters because later reads use fields set just before
            // them.
            try
            {
                // ReadBoolRegKey treats a missing value as 0, so these four flags default to off.
                GlobalStuff.mAutoPublishPersonalForms = ReadBoolRegKey("AUTOPUBLISHPERSONALFORMS");
                GlobalStuff.mPersonalFormsPublished = ReadBoolRegKey("PERSONALFORMSPUBLISHED");
                GlobalStuff.mPublishVisible = ReadBoolRegKey("PUBLISHVISIBLE");
                GlobalStuff.cacheUserInfo = ReadBoolRegKey("CACHEUSERINFO");
                // The result is clamped to at most 3600, and a missing or non-positive value gives
                // 600.
                GlobalStuff.mConnectionCheckInterval = ReadConnectionCheckInteval();
                GlobalStuff.mBasePath = GetTempPath();
                // mXServerName is set before the two server reads because they fall back to it
                // when no RETRIEVESERVER or ARCHIVESERVER value exists anywhere.
                GlobalStuff.mXServerName = ReadXServerName();
                // mProtocol must be known before the WebConnectionParameters below are built,
                // since it is their second argument.
                GlobalStuff.mProtocol = ReadProtocol(false);
                GlobalStuff.mRetrieveServer = new WebConnectionParameters(ReadRetrieveServer(false), GlobalStuff.mProtocol);
                GlobalStuff.mArchiveServer = new WebConnectionParameters(ReadArchiveServer(false), GlobalStuff.mProtocol);

                // ReadRegKey returns true only for a numeric value other than 0. Missing or
                // non-numeric values give false.
                GlobalStuff.g_OFTAutosynchronize = ReadRegKey("OFTAutosynchronize");
                // Convert.ToBoolean gives false for null and true for any nonzero DWORD. The value
                // must be numeric: a string other than True or False makes it throw, and the catch
                // below then ends loading early.
                GlobalStuff.g_OFTAutosynchronizeEnd = Convert.ToBoolean(Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "OFTAutosynchronizeEnd", null));
                GlobalStuff.mExplicitOfflineSettings = ReadRegKey("EXPLICITOFFLINESETTINGS");
                GlobalStuff.mRefreshOfflineFoldersAtStartup = ReadRegKey("REFRESHOFFLINEFOLDERSATSTARTUP");
                GlobalStuff.mAllowSearchForNewFolders = ReadRegKey("ALLOWSEARCHFORNEWFOLDERS");

                // OfflineIntKey reduces each flag to 0 or 1, with 0 when the value is missing or
                // non-numeric.
                GlobalStuff.mEnableToolbar = OfflineIntKey("TOOLBARENABLED");
                GlobalStuff.mEnableMenu = OfflineIntKey("MENUENABLED");
                GlobalStuff.mFullTextSearchTimeout = ReadAddinFullTextSearchTimeout();

                
                // OfflineBoolKey1 defaults to true when the value is missing or not numeric, so
                // both SHOWOFFLINEWINDOW and SUPPORTADDITIONALMAILBOX are true unless set to a
                // numeric 0.
                GlobalStuff.mShowOFTWindow = OfflineBoolKey1("SHOWOFFLINEWINDOW");
                GlobalStuff.mLastDeleteCheckboxStatus = ReadLASTDELETECHECKBOXSTATUS();
                // Set to true here, then overwritten inside LoadCache from DONOTUSECACHEONLINE.
                // The true only survives if LoadCache fails before that line.
                GlobalStuff.mUseCacheOnline = true;
                // ReadLASTNEWFOLDERDATE has no catch of its own. A malformed stored date throws
                // into the catch below, and LoadCache is then skipped.
                GlobalStuff.mLastNewFolderDate = ReadLASTNEWFOLDERDATE();
                GlobalStuff.supportAdditionalMailbox = OfflineBoolKey1("SUPPORTADDITIONALMAILBOX");
                // LoadCache runs last and catches its own exceptions, so its failures do not reach
                // the catch here.
                LoadCache();
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error loading basic configuration " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "Config.ReadBasicConfiguration");
            }
        }


        /// <summary>
        /// Find a Temp path for the add in. If the "ADDIN_TEMP_PATH" set, use this path.
        /// </summary>
        /// <returns></returns>
        public static string GetTempPath()
        {
            System.String pathString;
            string strResult = "";
            try
            {
                // Uses the TEMP environment variable. If it is unset, Path.Combine gets null and
                // throws ArgumentNullException, which the catch turns into an empty string.
                pathString = System.IO.Path.Combine(Environment.GetEnvironmentVariable("temp"), "Addintemp");
                // CreateDirectory also succeeds when the folder already exists; the check only
                // skips the call.
                if (!System.IO.Directory.Exists(pathString))
                {
                    System.IO.Directory.CreateDirectory(pathString);
                }
                strResult = pathString;
                return strResult;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("GetTempPath error = " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "Config.GetTempPath");
                return string.Empty;
            }
        }

        public static int ReadAddinFullTextSearchTimeout()
        {
            int iResult = DEFAULT_FULL_TEXT_SEARCH_TIMEOUT;
            // There is no try here, so registry access errors propagate to the caller, for example
            // ReadBasicConfiguration.
            object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "FULLTEXTSEARCHTIMEOUT", null);
            if (RegValue == null)
            {
                // The default is written for later reads, and this call still returns the default
                // held in iResult.
                Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "FULLTEXTSEARCHTIMEOUT", iResult);
            }

            // Only a DWORD is used, because the registry API returns it as an int. A REG_SZ such
            // as "60000" is ignored, and the default 120000 is returned.
            if (RegValue is int)
            {
                iResult = Convert.ToInt32(RegValue);
            }
            return iResult;
        }

        /// <summary>
        /// This function reads the retrieve server configured for the Outlook addin. It first 
        /// looks in HKEY_CURRENT_USER\Software\Brabefen\PAM4Exchange Outlook Addin\RETRIEVESERVER.
        /// 
        /// If this key does not exist, it looks in HKEY_LOCAL_MACHINE\Software\Brabefen\PAM4Exchange Outlook Addin\RETRIEVESERVER
        /// and then in the old HKEY_CURRENT_USER location.
        /// 
        /// If none of these keys exists, the XServerName is used and written to the HKEY_CURRENT_USER key.
        /// </summary>
        /// <param name="bLocalMachine"></param>
        /// <returns></returns>
        public static string ReadRetrieveServer(bool bLocalMachine)
        {
            // This follows the same lookup chain as ReadArchiveServer: user, then machine, then
            // the old user path, then the X server name. When the value comes from the old path,
            // it is returned and copied to the new path.
            object retrieveServer;

            // With bLocalMachine only the machine value is read, with no fallback and no write. A
            // missing value then returns an empty string.
            if (bLocalMachine)
            {
                retrieveServer = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_LOCAL_MACHINE + reg_path, "RETRIEVESERVER", null);
            }
            else
            {
                retrieveServer = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "RETRIEVESERVER", null);
                if (retrieveServer == null)
                {
                    retrieveServer = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_LOCAL_MACHINE + reg_path, "RETRIEVESERVER", null);
                    if (retrieveServer == null)
                    {
                        retrieveServer = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_old_path, "RETRIEVESERVER", null);
                        if (retrieveServer == null)
                        {
                            // ReadXServerName returns an empty string rather than null when its
                            // machine value is missing, so the fallback stored here can be empty.
                            retrieveServer = GlobalStuff.mXServerName;
                            Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "RETRIEVESERVER", retrieveServer);
                        }
                        else
                        {
                            Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "RETRIEVESERVER", retrieveServer);
                            DeleteRegistryKey("RETRIEVESERVER", reg_old_path);
                        }
                    }
                }
            }

            // A null result becomes an empty string, so callers always get a string.
            if (retrieveServer == null)
                return "";
            else
                return retrieveServer.ToString();
        }

        
        /// <summary>
        /// Reads the language of the PAM Explorer into GlobalStuff.mLanguage.
        /// </summary>
        [Obsolete("Resource file not used")]
        public static void ReadLanguage()
        {
            try
            {
                // Marked obsolete. It sets mLanguage only when the value exists and leaves the
                // field unchanged otherwise.
                object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "LANGUAGE", null);
                if (RegValue != null && RegValue != null)
                {
                    GlobalStuff.mLanguage = RegValue.ToString();
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error >> " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "Config.ReadLanguage");
            }
        }

        /// <summary>
        /// Uses the same lookup and migration chain as ReadRetrieveServer, here for the
        /// ARCHIVESERVER value. The local variable retrieveServer holds the archive server in this
        /// method.
        /// </summary>
        public static string ReadArchiveServer(bool bLocalMachine)
        {
            object retrieveServer;

            if (bLocalMachine)
            {
                retrieveServer = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_LOCAL_MACHINE + reg_path, "ARCHIVESERVER", null);
            }
            else
            {
                // When a value is found in the old location, it is copied to the current-user
                // path and deleted there. The value returned is still used for this
                // session.
                retrieveServer = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "ARCHIVESERVER", null);
                if (retrieveServer == null)
                {
                    retrieveServer = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_LOCAL_MACHINE + reg_path, "ARCHIVESERVER", null);
                    if (retrieveServer == null)
                    {
                        retrieveServer = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_old_path, "ARCHIVESERVER", null);
                        if (retrieveServer == null)
                        {
                            // Example: there is no archive value in any of the three places and
                            // mXServerName holds a host name. That name is returned and stored
                            // under the current-user key, so the next call finds it at the first
                            // step.
                            retrieveServer = GlobalStuff.mXServerName;
                            Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "ARCHIVESERVER", retrieveServer);
                        }
                        else
                        {
                            Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "ARCHIVESERVER", retrieveServer);
                            DeleteRegistryKey("ARCHIVESERVER", reg_old_path);
                        }

                    }
                }
            }

            if (retrieveServer == null)
                return "";
            else
                return retrieveServer.ToString();
        }


        /// <summary>
        /// Returns only "http" or "https". A machine-only read skips the fallback chain and the
        /// migration.
        /// </summary>
        public static string ReadProtocol(bool bLocalMachine)
        {
            try
            {
                object RegValue;
                if (bLocalMachine)
                {
                    RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_LOCAL_MACHINE + reg_path, "PROTOCOL", null);
                }
                else
                {
                    RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "PROTOCOL", null);
                    if (RegValue == null)
                    {
                        RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_LOCAL_MACHINE + reg_path, "PROTOCOL", null);
                        if (RegValue == null)
                        {
                            // Like the two server readers, this moves a value found at the old
                            // path into the new path before deleting it from the old one.
                            RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_old_path, "PROTOCOL", null);
                            if (RegValue != null)
                            {
                                // Written explicitly as REG_SZ, so a DWORD or other kind at the
                                // old path is stored as text here.
                                Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "PROTOCOL", RegValue.ToString(), RegistryValueKind.String);
                                DeleteRegistryKey("PROTOCOL", reg_old_path);
                            }

                        }
                    }
                }
                string result;
                if (RegValue != null)
                {
                    // Example: "HTTPS" becomes "https", while "ftp" or "" becomes "http".
                    result = RegValue.ToString().ToLower();
                    if (result != "https")
                        result = "http";
                }
                else
                {
                    result = "http";
                }
                return result;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error >> " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "Config.ReadProtocol");
                // A registry error also yields "http", so callers never see an exception from this
                // method.
                return "http";
            }
        }

        /// <summary>
        /// Returns true only for a value that parses as a number and converts to a nonzero int.
        /// Missing values give false.
        /// </summary>
        public static bool ReadRegKey(string key)
        {
            object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, key, null);

            if (RegValue == null)
                return false;

            double ply;
            // This parse check makes a text value such as "yes" return false before
            // Convert.ToInt32 sees it.
            if (!(double.TryParse(RegValue.ToString(), out ply)))
                return false;

            // A DWORD 1 and the string "1" both give true here.
            if (Convert.ToInt32(RegValue) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Parses like ReadRegKey but with the opposite default: a missing or non-numeric value
        /// gives true, and only a numeric 0 gives false.
        /// </summary>
        public static bool OfflineBoolKey1(string key)
        {
            object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, key, null);
            if (RegValue == null)
            {
                return true;
            }

            double ply;
            if (!(double.TryParse(RegValue.ToString(), out ply)))
                return true;

            if (Convert.ToInt32(RegValue) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Reduces the value to 0 or 1: 5 gives 1 and 0 gives 0. A missing or non-numeric value
        /// gives 0.
        /// </summary>
        public static int OfflineIntKey(string key)
        {
            object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, key, null);
            if (RegValue == null)
            {
                return 0;
            }

            double ply;
            if (!(double.TryParse(RegValue.ToString(), out ply)))
                return 0;
            
            if (Convert.ToInt32(RegValue) == 0)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// This function reads a boolean key from the registry.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private static bool ReadBoolRegKey(string key)
        {
            try
            {
                object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, key, null);
                // Convert.ToInt32 turns a missing (null) value into 0, so missing means false. A
                // non-numeric string throws, and the catch logs it and also returns false.
                if (Convert.ToInt32(RegValue) == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error loadeding bool key: " + key + " Exception >> " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "Config.ReadBoolRegKey");
                return false;
            }
        }

        /// <summary>
        /// Read the last control setting for the Delete item checkbox.
        /// </summary>
        /// <returns>The bool flag</returns>
        private static bool ReadLASTDELETECHECKBOXSTATUS()
        {
            // Migrates from the old path like the other readers but writes no default. When
            // neither path has the value, Convert.ToInt32(null) gives 0 and the result is false.
            object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "LASTDELETECHECKBOXSTATUS", null);
            if (RegValue == null)
            {
                RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_old_path, "LASTDELETECHECKBOXSTATUS", null);
                if (RegValue != null)
                {
                    Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "LASTDELETECHECKBOXSTATUS", RegValue);
                    DeleteRegistryKey("LASTDELETECHECKBOXSTATUS", reg_old_path);
                }
            }
            if (Convert.ToInt32(RegValue) == 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// This function reads the date of last serach for new folders.
        /// </summary>
        /// <returns></returns>
        public static DateTime ReadLASTNEWFOLDERDATE()
        {
            // The value is the text that WriteLASTNEWFOLDERDATE writes, in the form yyyyMMdd
            // HH:mm:ss. A missing value maps to DateTime.MinValue.
            object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "LASTNEWFOLDERDATE", null);
            if (RegValue == null)
                return DateTime.MinValue;

            // The fixed positions follow that form: year at 0-3, month at 4-5, day at 6-7, hour at
            // 9-10, minute at 12-13 and second at 15-16. The space at 8 and the colons at 11 and
            // 14 are skipped. A shorter string makes Substring throw, and nothing here catches it.
            int iYear = Convert.ToInt32(RegValue.ToString().Substring(0, 4));
            int iMonth = Convert.ToInt32(RegValue.ToString().Substring(4, 2));
            int iDay = Convert.ToInt32(RegValue.ToString().Substring(6, 2));
            int iHour = Convert.ToInt32(RegValue.ToString().Substring(9, 2));
            int iMinute = Convert.ToInt32(RegValue.ToString().Substring(12, 2));
            int iSecond = Convert.ToInt32(RegValue.ToString().Substring(15, 2));

            DateTime TheDate = new DateTime(iYear, iMonth, iDay, iHour, iMinute, iSecond);
            return TheDate;
        }


        /// <summary>
        /// This function reads cache configuration 
        /// </summary>
        public static void LoadCache()
        {
            try
            {
                // A cache base path already set in GlobalStuff is kept and not replaced by the
                // registry value.
                if (GlobalStuff.mCache == string.Empty || GlobalStuff.mCache == null)
                {
                    GlobalStuff.mCache = ReadAddinCache();
                }

                // The three cache readers write their defaults back when the values are missing.
                // The two background sync readers only return defaults.
                GlobalStuff.mCacheLimit = ReadAddinCacheLimit();
                GlobalStuff.mLimitByDate = ReadAddinCacheLimitByDate();
                GlobalStuff.mCacheDateLimit = ReadAddinCacheDateLimit();

                GlobalStuff.mBackgroundSyncEnabled = ReadBACKGROUNDSYNCENABLED();
                GlobalStuff.mBackgroundSyncInterval = ReadBACKGROUNDSYNCINTERVAL();

                // A missing DONOTUSECACHEONLINE gives Convert.ToBoolean(null) false, so
                // mUseCacheOnline ends up true by default.
                GlobalStuff.mUseCacheOnline = !(Convert.ToBoolean(Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "DONOTUSECACHEONLINE", null)));

                // The profile is read again when it is unset or still equal to the fallback name,
                // so a real name from an earlier read is kept.
                if (GlobalStuff.mCurrentProfile == null || GlobalStuff.mCurrentProfile == "DEFAULT")
                {
                    // ReadCurrentProfile can throw before it returns. The catch at the end of this
                    // method then skips all folder creation below and leaves mCurrentCache as it
                    // was.
                    GlobalStuff.mCurrentProfile = ReadCurrentProfile();
                }

                // Path.Combine with an empty profile would return the base folder itself. DEFAULT
                // keeps the per-profile folder apart from the base.
                if (GlobalStuff.mCurrentProfile == string.Empty)
                    GlobalStuff.mCurrentProfile = "DEFAULT";

                if (!(Directory.Exists(GlobalStuff.mCache)))
                {
                    try
                    {
                        Directory.CreateDirectory(GlobalStuff.mCache);
                    }
                    catch
                    {
                        Logging.DebugMessage("Failed to create cache folder: " + GlobalStuff.mCache, Logging.MsgTypes.msgError, "Config.LoadCache");
                        // After this reset the Path.Combine below has an empty first part and
                        // yields just the profile name.
                        GlobalStuff.mCache = string.Empty;
                    }
                }
                // Example: the base path ends in ADDINCACHE and the profile name is Work_Home, so
                // the profile cache is ADDINCACHE\Work_Home inside the same parent folder.
                GlobalStuff.mCurrentCache = Path.Combine(GlobalStuff.mCache, GlobalStuff.mCurrentProfile);

                if (!(Directory.Exists(GlobalStuff.mCurrentCache)))
                {
                    try
                    {
                        Directory.CreateDirectory(GlobalStuff.mCurrentCache);
                    }
                    catch
                    {
                        Logging.DebugMessage("Failed to create cache folder: " + GlobalStuff.mCurrentCache, Logging.MsgTypes.msgError, "Config.LoadCache");
                        GlobalStuff.mCurrentCache = string.Empty;
                    }
                }

                // A Default subfolder is created inside the profile cache. The path is local and
                // is not stored by this method.
                string szDefaultFolder = Path.Combine(GlobalStuff.mCurrentCache, "Default");
                if (!(Directory.Exists(szDefaultFolder)))
                {
                    try
                    {
                        Directory.CreateDirectory(szDefaultFolder);
                    }
                    catch
                    {
                        Logging.DebugMessage("Failed to create Default cache folder: " + szDefaultFolder, Logging.MsgTypes.msgError, "Config.LoadCache");
                        szDefaultFolder = string.Empty;
                    }
                }
                Logging.DebugMessage("Cache settings loaded", Logging.MsgTypes.msgDebug, "Config.LoadCache");
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error loadeding cache settings " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "Config.LoadCache");
            }
        }

        /// <summary>
        /// This function writes an updated add in cache directory number in the registry settings for the add-In.
        /// </summary>
        /// <param name="newValue"></param>
        public static void WriteAddinCacheLimit(int newValue)
        {
            // Stored as given with no range check. ReadAddinCacheLimit clamps the value to
            // 1..64000 when it reads it back.
            Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "CACHELIMIT", newValue, RegistryValueKind.DWord);
        }


        public static void WriteAddinCacheDateLimit(int myVal)
        {
            // No clamping here either. ReadAddinCacheDateLimit later maps values above 3200 to
            // 3200 and values of 0 or below to 10.
            Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "CACHEDATELIMIT", myVal, RegistryValueKind.DWord);
        }

        public static void WriteAddinCacheLimitByDate(bool bVal)
        {
            int iVal = 0;
            if (bVal)
            {
                iVal = 1;
            }
            // Stored as DWORD 1 or 0, which ReadAddinCacheLimitByDate reads back as true or false.
            Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "CACHELIMITBYDATE", iVal, RegistryValueKind.DWord);
        }

        public static void WriteExplicitOfflineSettings(int lVal)
        {
            // ReadBasicConfiguration reads this back through ReadRegKey, so any nonzero value
            // becomes true.
            Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "EXPLICITOFFLINESETTINGS", lVal, RegistryValueKind.DWord);
        }

        /// <summary>
        /// This function reads the base path for all offline data.
        /// </summary>
        /// <returns></returns>
        public static string ReadAddinCache()
        {
            string szResult = string.Empty;
            // Lookup order: the current-user value, then the old current-user path (moved to the
            // new one), then a computed default.
            object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "ADDINCACHE", null);
            if (RegValue == null)
            {
                RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_old_path, "ADDINCACHE", null);
                if (RegValue != null)
                {
                    Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "ADDINCACHE", RegValue);
                    DeleteRegistryKey("ADDINCACHE", reg_old_path);
                }
            }

            if (RegValue == null)
            {
                // The default is the roaming application-data folder, then the company and product
                // names from InternTxt, then ADDINCACHE. It is stored so later reads return the
                // same path.
                szResult = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                szResult = System.IO.Path.Combine(szResult, InternTxt.mCompanyName);
                szResult = System.IO.Path.Combine(szResult, InternTxt.mProductName);
                szResult = System.IO.Path.Combine(szResult, "ADDINCACHE");
                Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "ADDINCACHE", szResult, RegistryValueKind.String);
                return szResult;
            }
            else
                return RegValue.ToString();
        }

        public static int ReadAddinCacheLimit()
        {
            int Result;
            object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "CACHELIMIT", null);
            if (RegValue == null)
            {
                RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_old_path, "CACHELIMIT", null);
                if (RegValue != null)
                {
                    Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "CACHELIMIT", RegValue);
                    DeleteRegistryKey("CACHELIMIT", reg_old_path);
                }
            }

            if (RegValue == null)
            {
                // 2000 is used and stored only when neither path has the value.
                // CheckUserRegistryKeys fills in 512 for this key, and once that has happened this
                // default is never reached.
                Result = 2000;
                Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "CACHELIMIT", Result, RegistryValueKind.DWord);
                return Result;
            }
            else
            {
                // Example: 70000 becomes 64000, 0 or -5 becomes 1, and 300 stays 300. The clamped
                // value is returned but not written back.
                Result = Convert.ToInt32(RegValue);
                if (Result > 64000)
                {
                    Result = 64000;
                }
                if (Result <= 0)
                {
                    Result = 1;
                }
                return Result;
            }
        }

        public static bool ReadAddinCacheLimitByDate()
        {
            int Result;
            object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "CACHELIMITBYDATE", null);
            if (RegValue == null)
            {
                RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_old_path, "CACHELIMITBYDATE", null);
                if (RegValue != null)
                {
                    Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "CACHELIMITBYDATE", RegValue);
                    DeleteRegistryKey("CACHELIMITBYDATE", reg_old_path);
                }
            }

            // When the value is missing, 0 is stored for later reads. RegValue stays null,
            // Convert.ToInt32(null) below also gives 0, and the result is false.
            if (RegValue == null)
            {
                Result = 0;
                Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "CACHELIMITBYDATE", Result, RegistryValueKind.DWord);
            }

            Result = Convert.ToInt32(RegValue);
            if (Result == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public static int ReadAddinCacheDateLimit()
        {
            int Result;
            object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "CACHEDATELIMIT", null);
            if (RegValue == null)
            {
                RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_old_path, "CACHEDATELIMIT", null);
                if (RegValue != null)
                {
                    Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "CACHEDATELIMIT", RegValue);
                    DeleteRegistryKey("CACHEDATELIMIT", reg_old_path);
                }
            }

            if (RegValue == null)
            {
                // 730 is both this default and the value that CheckUserRegistryKeys fills in for
                // this key.
                Result = 730;
                Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "CACHEDATELIMIT", Result, RegistryValueKind.DWord);
            }
            else
            {
                // Example: 5000 becomes 3200, -1 or 0 becomes 10, and 365 stays 365. Only the
                // returned value is clamped; the registry keeps what was stored.
                Result = Convert.ToInt32(RegValue);
                if (Result > 3200)
                {
                    Result = 3200;
                }
                if (Result <= 0)
                {
                    Result = 10;
                }
            }
            return Result;
        }

        /// <summary>
        /// Parses like ReadRegKey, so a missing or non-numeric value gives false.
        /// </summary>
        public static bool ReadBACKGROUNDSYNCENABLED()
        {
            object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "BACKGROUNDSYNCENABLED", null);

            if (RegValue == null)
                return false;

            double ply;
            if (!(double.TryParse(RegValue.ToString(), out ply)))
                return false;

            if (Convert.ToInt32(RegValue) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns 30 when the value is missing or non-numeric; CheckUserRegistryKeys fills in 15,
        /// so 30 applies only before that. No bound is applied, so 0 or a negative number is
        /// returned as stored.
        /// </summary>
        public static int ReadBACKGROUNDSYNCINTERVAL()
        {
            object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "BACKGROUNDSYNCINTERVAL", null);
            if (RegValue == null)
                return 30;

            double ply;
            if (!(double.TryParse(RegValue.ToString(), out ply)))
                return 30;
            
            return Convert.ToInt32(RegValue);
        }


        /// <summary>
        /// Read the current profile from the Windows MAPI profile.
        /// </summary>
        /// <returns></returns>
        private static string ReadCurrentProfile()
        {
            string szResult = "";

            // CreateObject throws when the ProgID is not registered, and that happens
            // outside the try below. The caller's catch in LoadCache handles it.
            Redemption.MAPIUtils MAPIUtils = (Redemption.MAPIUtils)Microsoft.VisualBasic.Interaction.CreateObject("MyDll.MyMAPIUtils");
            try
            {
                // If reading the name fails, szResult stays empty, and LoadCache turns that into
                // DEFAULT.
                szResult = MAPIUtils.CurrentProfileName;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to read current profile name: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "Config.ReadCurrentProfile");
            }

            // Backslashes and slashes become underscores so the name forms a single folder level
            // in LoadCache. For example, A/B\C becomes A_B_C.
            szResult = szResult.Replace("\\", "_");
            szResult = szResult.Replace("/", "_");

            MAPIUtils = null;

            return szResult;
        }


        /// <summary>
        /// This function is designed to figure out the online/offline status of Outlook.
        /// It calls a function of the Redemption dll, only in case Outlook returns an
        /// unknown result for its exchange connection mode. It returns true, when Outlook is 
        /// fully functional, no matter if the user is using cash mode or not.
        /// </summary>
        /// <returns></returns>
        public static bool IsOutlookOnline()
        {
            // When mOutlookVersion is 0, the decision is left to IsSessionOnLine, which does not
            // use the Outlook session.
            if (GlobalStuff.mOutlookVersion == 0)
                return IsSessionOnLine();

            // For OL2002 the session's Offline flag alone decides the result.
            if (GlobalStuff.mOutlookVersion == GlobalStuff.OutlookVersions.OL2002)
            {
                if (GlobalStuff.oApp.Session.Offline)
                {
                    Logging.DebugMessage("OL2002 >> Offline = True", Logging.MsgTypes.msgInformation, "Config.IsOutlookOnline");
                    return false;
                }
                else
                {
                    Logging.DebugMessage("OL2002 >> Offline = False", Logging.MsgTypes.msgInformation, "Config.IsOutlookOnline");
                    return true;
                }
            }

            if (GlobalStuff.mOutlookVersion == GlobalStuff.OutlookVersions.OL2003 ||
                GlobalStuff.mOutlookVersion == GlobalStuff.OutlookVersions.OL2007 ||
                GlobalStuff.mOutlookVersion == GlobalStuff.OutlookVersions.OL2010)
            {
                int iValue;
                try
                {
                    // If the Outlook session throws, the Redemption session supplies the mode
                    // instead. mRDOSession must be set before this method runs, because the log
                    // line below reads it on every pass.
                    iValue = (int)GlobalStuff.oApp.Session.ExchangeConnectionMode;
                    Logging.DebugMessage("ExchangeConnectionMode = " + iValue, Logging.MsgTypes.msgInformation, "Config.IsOutlookOnline");
                }
                catch (Exception ex)
                {
                    Logging.DebugMessage("Outlook session reported error = " + Logging.FormatError(ex), Logging.MsgTypes.msgInformation, "Config.IsOutlookOnline");
                    iValue = (int)GlobalStuff.mRDOSession.ExchangeConnectionMode;
                }

                Logging.DebugMessage("Redemption connection mode = " + GlobalStuff.mRDOSession.ExchangeConnectionMode, Logging.MsgTypes.msgInformation, "Config.IsOutlookOnline");


                switch (iValue)
                {
                    case (int)OlExchangeConnectionMode.olOnline:
                        return true;
                    case (int)OlExchangeConnectionMode.olOffline:
                        return false;
                    case (int)OlExchangeConnectionMode.olCachedOffline:
                        return false;
                    case (int)OlExchangeConnectionMode.olCachedConnectedHeaders:
                    case (int)OlExchangeConnectionMode.olCachedConnectedDrizzle:
                    case (int)OlExchangeConnectionMode.olCachedConnectedFull:
                        return true;
                    // Cached-disconnected counts as online here without any server check.
                    // IsSessionOnLine2 instead probes servers for this mode.
                    case (int)OlExchangeConnectionMode.olCachedDisconnected:
                        return true;
                    default:
                        return false;
                }
            }

            // Outlook versions other than the ones handled above are reported as offline.
            return false;
        }

        /// <summary>
        /// Function figures out if Outlook is Online or offline. 
        /// 
        /// Notice that the Redemption library might have already been initialized by the caller!
        /// </summary>
        public static void ReadExchangeConfiguration()
        {
            // A missing Exchange server name is replaced by localhost, so the field is never empty
            // after this call.
            if (string.IsNullOrEmpty(GlobalStuff.mExchangeServer))
                GlobalStuff.mExchangeServer = "localhost";

            // mIsOnline and mStatus.mConnectionStatus are set together from the same result, so
            // they agree after this call.
            GlobalStuff.mIsOnline = IsSessionOnLine2();
            if (GlobalStuff.mIsOnline)
                GlobalStuff.mStatus.mConnectionStatus = GlobalStuff.ConnectionModes.Online;
            else
                GlobalStuff.mStatus.mConnectionStatus = GlobalStuff.ConnectionModes.Offline;

            Logging.DebugMessage("ExchangeServer: " + GlobalStuff.mExchangeServer, Logging.MsgTypes.msgDebug, "Config.ReadExchangeConfiguration");
            Logging.DebugMessage("IsOnline      : " + GlobalStuff.mIsOnline, Logging.MsgTypes.msgDebug, "Config.ReadExchangeConfiguration");
        }


        /// <summary>
        /// Do check, if Outlook is in offline or online mode.
        /// </summary>
        /// <returns>True if in online mode, fase if not.</returns>
        public static bool IsSessionOnLine2()
        {
            if (GlobalStuff.mOutlookVersion == 0)
                return IsSessionOnLine();

            if (GlobalStuff.mOutlookVersion == GlobalStuff.OutlookVersions.OL2002)
            {
                if (GlobalStuff.oApp.Session.Offline)
                {
                    Logging.DebugMessage("Offline = True", Logging.MsgTypes.msgInformation, "Config.IsSessionOnLine2");
                    return false;
                }
                else
                {
                    Logging.DebugMessage("Offline = False", Logging.MsgTypes.msgInformation, "Config.IsSessionOnLine2");
                    return true;
                }
            }

            if (GlobalStuff.mOutlookVersion == GlobalStuff.OutlookVersions.OL2003 ||
                GlobalStuff.mOutlookVersion == GlobalStuff.OutlookVersions.OL2007 ||
                GlobalStuff.mOutlookVersion == GlobalStuff.OutlookVersions.OL2010)
            {
                int iValue;
                try
                {
                    iValue = (int)GlobalStuff.oApp.Session.ExchangeConnectionMode;
                    Logging.DebugMessage("ExchangeConnectionMode = " + iValue, Logging.MsgTypes.msgInformation, "Config.IsSessionOnLine2");
                }
                catch(Exception ex)
                {
                    Logging.DebugMessage("Outlook session reported error = " + Logging.FormatError(ex), Logging.MsgTypes.msgInformation, "Config.IsSessionOnLine2");
                    iValue = (int)GlobalStuff.mRDOSession.ExchangeConnectionMode;
                }
                // A mode of 0 from Outlook is replaced by the Redemption session's mode. A nonzero
                // Outlook value is used as it is.
                if (iValue == 0)
                {
                    iValue = (int)GlobalStuff.mRDOSession.ExchangeConnectionMode;
                    Logging.DebugMessage("Using Redemption connection mode = " + iValue, Logging.MsgTypes.msgInformation, "Config.IsSessionOnLine2");
                }

                switch (iValue)
                {
                    case (int)OlExchangeConnectionMode.olOnline:
                        return true;
                    case (int)OlExchangeConnectionMode.olOffline:
                        return false;
                    case (int)OlExchangeConnectionMode.olCachedOffline:
                        return false;
                    case (int)OlExchangeConnectionMode.olCachedConnectedHeaders:
                    case (int)OlExchangeConnectionMode.olCachedConnectedDrizzle:
                    case (int)OlExchangeConnectionMode.olCachedConnectedFull:
                        return true;
                    case (int)OlExchangeConnectionMode.olCachedDisconnected:
                        /* Check if PAM Server is available */
                        WebConnectionParameters parameters = GlobalStuff.mConnectedServer;
                        // Example: when mConnectedServer fails VerifyUrlParameters, the retrieve
                        // server read from the registry is probed instead.
                        if (!Connect.VerifyUrlParameters(parameters))
                            parameters = GlobalStuff.mRetrieveServer;

                        if (!MAIN.ServerAvailable(parameters))
                        {
                            Logging.DebugMessage("Server " + parameters + " is not available", Logging.MsgTypes.msgDebug, "Config.IsSessionOnLine2");
                            // If that server is unavailable, the balancer picks one for
                            // mDefaultLocationID and it is probed once. Only when that probe also
                            // fails is the session reported offline.
                            parameters = GlobalStuff.mBalancer.FindAccessibleServer(GlobalStuff.mDefaultLocationID);
                            if (!MAIN.ServerAvailable(parameters))
                            {
                                return false;
                            }
                        }
                        return true;

                    default:
                        return false;
                }
            }

            // Outlook versions other than the ones handled above are reported as offline.
            return false;
        }

        // Determine, if Outlook is in Online or in Offline mode. Use the Redemption library in case that
        // Outlook itself does not know about the connection mode.
        public static bool IsSessionOnLine()
        {
            // Creates the Redemption current-user object through its ProgID. There is no try here,
            // so a failure to create it reaches the caller.
            Redemption.SafeCurrentUser safeUSer = (Redemption.SafeCurrentUser)Microsoft.VisualBasic.Interaction.CreateObject("MyDll.MySafeCurrentUser");

            // An empty home MTA string is taken as offline and any other text as online.
            string strNetworkServer = (safeUSer.Fields[Redemption.CdoPropTag.PR_EMS_AB_HOME_MTA]).ToString();
            // Cleanup runs before the string test, so the object is released on both outcomes. An
            // exception while reading the field skips it.
            safeUSer.Cleanup();
            safeUSer = null;

            if (strNetworkServer.Length == 0)
            {
                Logging.DebugMessage("The current session is offline!", Logging.MsgTypes.msgDebug, "Config.IsSessionOnline");
                return false;
            }
            else
            {
                Logging.DebugMessage($"The current session is online ({strNetworkServer})", Logging.MsgTypes.msgDebug, "Config.IsSessionOnline");
                return true;
            }
        }

        /// <summary>
        /// This function writes the archive server to the registry.
        /// </summary>
        /// <param name="newVal"></param>
        /// <returns></returns>
        public static bool WriteArchiveServer(string newVal, bool bLocalMachine)
        {
            Logging.DebugMessage("Write archive server registry key >> " + newVal + " " + bLocalMachine, Logging.MsgTypes.msgDebug, "Config.WriteArchiveServer");
            try
            {
                // Writing to the machine key needs the matching registry rights; any exception
                // makes the method return false. GlobalStuff.mArchiveServer is not updated here.
                if (bLocalMachine == true)
                {
                    Registry.SetValue(GlobalStuff.RegistryHives.HKEY_LOCAL_MACHINE + reg_path, "ARCHIVESERVER", newVal, RegistryValueKind.String);
                }
                else
                {
                    Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "ARCHIVESERVER", newVal, RegistryValueKind.String);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// This function writes the http protocol to the registry.
        /// </summary>
        /// <param name="isHttps"></param>
        /// <returns></returns>
        public static bool WriteProtocol(bool isHttps)
        {
            try
            {
                string szProtocol = "";
                if (isHttps)
                {
                    szProtocol = "https";
                    Logging.DebugMessage("Write protocol registry key >> " + szProtocol, Logging.MsgTypes.msgDebug, "Config.WriteProtocol");
                    Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "PROTOCOL", szProtocol, RegistryValueKind.String);
                    // mProtocol changes only after the registry write succeeds. The
                    // WebConnectionParameters already held in mRetrieveServer and mArchiveServer
                    // are not rebuilt here.
                    GlobalStuff.mProtocol = szProtocol;
                }
                else
                {
                    szProtocol = "http";
                    Logging.DebugMessage("Write protocol registry key >> " + szProtocol, Logging.MsgTypes.msgDebug, "Config.WriteProtocol");
                    Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "PROTOCOL", szProtocol, RegistryValueKind.String);
                    GlobalStuff.mProtocol = szProtocol;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// This function writes the retrieve server to the registry.
        /// </summary>
        /// <param name="newVal"></param>
        /// <returns></returns>
        public static bool WriteRetrieveServer(string newVal, bool bLocalMachine)
        {
            Logging.DebugMessage("Write retrieve server registry key >> " + newVal + " " + bLocalMachine, Logging.MsgTypes.msgDebug, "Config.WriteRetrieveServer");
            try
            {
                // Any exception, such as missing rights on the machine key, returns false.
                // GlobalStuff.mRetrieveServer is not updated here.
                if (bLocalMachine == true)
                {
                    Registry.SetValue(GlobalStuff.RegistryHives.HKEY_LOCAL_MACHINE + reg_path, "RETRIEVESERVER", newVal, RegistryValueKind.String);
                }
                else
                {
                    Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "RETRIEVESERVER", newVal, RegistryValueKind.String);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// This function creates a Hashtable from the settingsstring which 
        /// defines the add in rights.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Hashtable CreateConfigCollection(string str)
        {
            // str must not be null, because Split is called on it directly.
            Hashtable Result = new Hashtable();

            // Example: "Archiving=TRUE;Deleting=FALSE;" gives two entries, and RemoveEmptyEntries
            // drops the empty part after the final semicolon.
            string[] lines = str.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                string[] param = line.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                if (param.Length != -1)
                {
                    // The key is the text before the first '=' and the value the text after the
                    // last one. So "a=b=c" gives key a with value c, and a part without '=' such
                    // as "a" gives key a with value a. Hashtable.Add throws when a key repeats, so
                    // each key may appear only once.
                    Result.Add(param[0], param[param.Length - 1]);
                }
            }
            return Result;
        }

        /// <summary>
        /// This function analyzes the security status of the add in. It's configured via the string in SET IN?PPOCNAL
        /// in the registry. The function creates a CAddinRights structure whose settings are used to govern the user's rights
        /// within the add in.
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        public static CAddinRights GetAddInRights(Hashtable settings)
        {
            // Keys are matched exactly, and with the default comparer that lookup is
            // case-sensitive. Only a value equal to TRUE in any letter case sets the matching
            // flag. Any other value, or a missing key, leaves the flag as the CAddinRights
            // constructor set it.
            CAddinRights Result = new CAddinRights();

            string strValue;
            if (settings["Archiving"] != null)
            {
                strValue = settings["Archiving"].ToString();
            }
            else
            {
                strValue = "FALSE";
            }

            // Example: "true" and "True" both set Archive, while "yes" or "1" leave it unchanged.
            if (strValue.ToUpper() == "TRUE")
            {
                Result.Archive = true;
            }

            if (settings["Restoring"] != null)
            {
                strValue = settings["Restoring"].ToString();
            }
            else
            {
                strValue = "FALSE";
            }

            if (strValue.ToUpper() == "TRUE")
            {
                Result.Restore = true;
            }

            if (settings["Deleting"] != null)
            {
                strValue = settings["Deleting"].ToString();
            }
            else
            {
                strValue = "FALSE";
            }

            // The Deleting key controls DeleteFromArchive.
            if (strValue.ToUpper() == "TRUE")
            {
                Result.DeleteFromArchive = true;
            }

            if (settings["Offline support"] != null)
            {
                strValue = settings["Offline support"].ToString();
            }
            else
            {
                strValue = "FALSE";
            }

            // The Offline support key, with its space, controls OfflineSync.
            if (strValue.ToUpper() == "TRUE")
            {
                Result.OfflineSync = true;
            }

            if (settings["Fulltext search"] != null)
            {
                strValue = settings["Fulltext search"].ToString();
            }
            else
            {
                strValue = "FALSE";
            }

            if (strValue.ToUpper() == "TRUE")
            {
                Result.FulltextSearch = true;
            }

            if (settings["Version view"] != null)
            {
                strValue = settings["Version view"].ToString();
            }
            else
            {
                strValue = "FALSE";
            }

            if (strValue.ToUpper() == "TRUE")
            {
                // The Version view key controls ShowVersion, while the separate Create version key
                // below controls CreateVersion.
                Result.ShowVersion = true;
            }

            if (settings["Dialog Identifying user"] != null)
            {
                strValue = settings["Dialog Identifying user"].ToString();
            }
            else
            {
                strValue = "FALSE";
            }

            if (strValue.ToUpper() == "TRUE")
            {
                Result.DialogIdentifyUser = true;
            }

            if (settings["Dialog Download"] != null)
            {
                strValue = settings["Dialog Download"].ToString();
            }
            else
            {
                strValue = "FALSE";
            }

            if (strValue.ToUpper() == "TRUE")
            {
                Result.DialogDownload = true;
            }

            if (settings["Dialog Create new version"] != null)
            {
                strValue = settings["Dialog Create new version"].ToString();
            }
            else
            {
                strValue = "FALSE";
            }

            if (strValue.ToUpper() == "TRUE")
            {
                Result.DialogCreateVersion = true;
            }

            if (settings["Dialog Get versions"] != null)
            {
                strValue = settings["Dialog Get versions"].ToString();
            }
            else
            {
                strValue = "FALSE";
            }

            if (strValue.ToUpper() == "TRUE")
            {
                // The Dialog Get versions key controls DialogVersionInfo.
                Result.DialogVersionInfo = true;
            }

            if (settings["Dialog Get fulltext results"] != null)
            {
                strValue = settings["Dialog Get fulltext results"].ToString();
            }
            else
            {
                strValue = "FALSE";
            }

            if (strValue.ToUpper() == "TRUE")
            {
                // The Dialog Get fulltext results key controls DialogSearchResult.
                Result.DialogSearchResult = true;
            }

            if (settings["Addin Options"] != null)
            {
                strValue = settings["Addin Options"].ToString();
            }
            else
            {
                strValue = "FALSE";
            }

            if (strValue.ToUpper() == "TRUE")
            {
                // The Addin Options key controls ShowOptions.
                Result.ShowOptions = true;
            }

            if (settings["Create version"] != null)
            {
                strValue = settings["Create version"].ToString();
            }
            else
            {
                strValue = "FALSE";
            }

            if (strValue.ToUpper() == "TRUE")
            {
                Result.CreateVersion = true;
            }

            if (settings["Select retention"] != null)
            {
                strValue = settings["Select retention"].ToString();
            }
            else
            {
                strValue = "FALSE";
            }

            if (strValue.ToUpper() == "TRUE")
            {
                // The Select retention key controls RetentionCategory.
                Result.RetentionCategory = true;
            }

            return Result;
        }

        /// <summary>
        /// This function writes the date and time of the last search for new folders.
        /// </summary>
        public static bool WriteLASTNEWFOLDERDATE(DateTime myDate)
        {
            try
            {
                // InvariantInfo fixes the ':' separators, so the fixed-position parse in
                // ReadLASTNEWFOLDERDATE can read the text back under any user culture. Fractions
                // of a second are dropped.
                Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "LASTNEWFOLDERDATE", myDate.ToString("yyyyMMdd HH:mm:ss", DateTimeFormatInfo.InvariantInfo), RegistryValueKind.String);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// This function checks if a particular key exists in the registry configuration.
        /// If the key does not exist, it's created using the default configured for the specific
        /// key.
        /// </summary>
        public static void CheckUserRegistryKeys()
        {
            Logging.DebugMessage("Checking HKEY_CURRENT_USER keys", Logging.MsgTypes.msgDebug, "Config.CheckUserRegistryKeys");

            // Copies a registry key from a machine wide setting to a user setting. If the key does not
            // exist as a machine wide setting, it's created with a user setting.
            CopyRegistryKey("OFTAUTOSYNCHRONIZE", 0);
            CopyRegistryKey("OFTAUTOSYNCHRONIZEEND", 0);

            // CACHELIMIT gets 512 here, so ReadAddinCacheLimit's own default of 2000 applies only
            // when this method has not run.
            CopyRegistryKey("CACHELIMIT", 512);
            CopyRegistryKey("CACHEDATELIMIT", 730);
            CopyRegistryKey("CACHELIMITBYDATE", 0);

            CopyRegistryKey("EXPLICITOFFLINESETTINGS", 0);
            CopyRegistryKey("REFRESHOFFLINEFOLDERSATSTARTUP", 0);
            CopyRegistryKey("ALLOWSEARCHFORNEWFOLDERS", 0);

            CopyRegistryKey("DONOTUSECACHEONLINE", 0);

            CopyRegistryKey("BACKGROUNDSYNCENABLED", 0);
            // The 15 filled in here takes precedence over the 30 that ReadBACKGROUNDSYNCINTERVAL
            // returns for a missing value.
            CopyRegistryKey("BACKGROUNDSYNCINTERVAL", 15);

            CopyRegistryKey("SHOWOFFLINEWINDOW", 1);

            // DISABLEADDIN keeps any existing user value. TOTALDISABLEADDIN is rewritten on every
            // call from the machine key, or reset to 0, so a user value does not survive this
            // call.
            CopyRegistryKey("DISABLEADDIN", 0);
            AlwaysCopyRegistryKey("TOTALDISABLEADDIN", 0);

            CopyRegistryKey("AUTOPUBLISHPERSONALFORMS", 0);

            CopyRegistryKey("PUBLISHVISIBLE", 1);

            CopyRegistryKey("TOOLBARENABLED", 1);
            CopyRegistryKey("MENUENABLED", 1);


            // The X server name is read before the two server keys below because it is their
            // default.
            GlobalStuff.mXServerName = ReadXServerName();

            CopyRegistryKey("RETRIEVESERVER", GlobalStuff.mXServerName);
            CopyRegistryKey("ARCHIVESERVER", GlobalStuff.mXServerName);
            // The default "http" matches the value that ReadProtocol falls back to.
            CopyRegistryKey("PROTOCOL", "http");


            CopyRegistryKey("CACHEUSERINFO", 0);
            CopyRegistryKey("SUPPORTADDITIONALMAILBOX", 1);

            // The server parameters are rebuilt from the values just filled in. ReadProtocol is
            // called once for each and gives the same result both times.
            GlobalStuff.mRetrieveServer = new WebConnectionParameters(ReadRetrieveServer(false), ReadProtocol(false));
            GlobalStuff.mArchiveServer = new WebConnectionParameters(ReadArchiveServer(false), ReadProtocol(false));
            Logging.DebugMessage("End ", Logging.MsgTypes.msgDebug, "Config.CheckUserRegistryKeys");
        }


        public static void WriteLastProcessingDate()
        {
            try
            {
                // Local time is stored. mLastNewFolderDate is updated only when the registry write
                // succeeded, so the two match.
                DateTime myDate = System.DateTime.Now;
                if (WriteLASTNEWFOLDERDATE(myDate))
                {
                    GlobalStuff.mLastNewFolderDate = myDate;
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error saving last processed date " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmNewFolders.WriteLastProcessingDate");
            }
        }

        [Obsolete("This is done by PAM4OL")]
        public static void SetLanguage(string id)
        {
            // Marked obsolete. SetValue without a kind stores the string as REG_SZ.
            Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "LANGUAGE", id);
        }


        /// <summary>
        /// Copies a configuration from HKEY_LOCAL_MACHINE to HKEY_CURRENT_USER. This can also be used for setting defaults.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="def"></param>
        private static void CopyRegistryKey(string key, object def)
        {
            try
            {
                // For a missing current-user value the order is: the old current-user path (moved,
                // then deleted), then the machine key, then def.
                if (Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, key, null) == null)
                {
                    if (Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_old_path, key, null) == null)
                    {
                        if (Registry.GetValue(GlobalStuff.RegistryHives.HKEY_LOCAL_MACHINE + reg_path, key, null) != null)
                        {
                            object RegVal = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_LOCAL_MACHINE + reg_path, key, null);
                            Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, key, RegVal);
                        }
                        else
                        {
                            Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, key, def);
                        }
                    }
                    else
                    {
                        object RegVal = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_old_path, key, null);
                        Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, key, RegVal);
                        DeleteRegistryKey(key, reg_old_path);
                    }
                }
                else
                {
                    object RegVal = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, key, null);
                    string rv1 = RegVal.ToString();
                    // An empty string is treated like a missing value and refilled through the
                    // same chain. Any other existing value, including 0, is kept. Example:
                    // RETRIEVESERVER stored as "" with no old or machine value becomes the X
                    // server name passed as def.
                    if (rv1 == "")
                    {
                        // empty key
                        if (Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_old_path, key, null) == null)
                        {
                            if (Registry.GetValue(GlobalStuff.RegistryHives.HKEY_LOCAL_MACHINE + reg_path, key, null) != null)
                            {
                                object RegVal2 = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_LOCAL_MACHINE + reg_path, key, null);
                                Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, key, RegVal2);
                            }
                            else
                            {
                                Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, key, def);
                            }
                        }
                        else
                        {
                            object RegVal2 = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_old_path, key, null);
                            Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, key, RegVal2);
                            DeleteRegistryKey(key, reg_old_path);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Each exception is logged and swallowed, so a failure on one key does not stop
                // CheckUserRegistryKeys from filling in the rest.
                Logging.DebugMessage("Failed to copy registry entries " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "Config.CopyRegistryKey");
            }
        }

        /// <summary>
        /// This function reads the actual version of the Add-in as it is on disk. This version is stored in the registry after installation.
        /// </summary>
        /// <returns></returns>
        public static string GetSetupVersion()
        {
            // The machine value wins over the user value. The running assembly's four-part version
            // is only the last fallback.
            object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_LOCAL_MACHINE + reg_path, "AddInVersion", null);
            if (RegValue != null)
            {
                return RegValue.ToString();
            }
            RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "AddInVersion", null);
            if (RegValue != null)
            {
                return RegValue.ToString();
            }

            string strVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            return strVersion;
        }






        /// <summary>
        /// Unlike CopyRegistryKey, this overwrites the current-user value on every call: from the
        /// machine key when it exists, otherwise with def. Any old-path value is then deleted
        /// without being used. There is no catch, so registry errors reach the caller.
        /// </summary>
        private static void AlwaysCopyRegistryKey(string key, object def)
        {
            if (Registry.GetValue(GlobalStuff.RegistryHives.HKEY_LOCAL_MACHINE + reg_path, key, null) != null)
            {
                object RegVal = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_LOCAL_MACHINE + reg_path, key, null);
                Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, key, RegVal);
            }
            else
            {
                Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, key, def);
            }

            if (Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_old_path, key, null) != null)
            {
                DeleteRegistryKey(key, reg_old_path);
            }
        }

        public static string ReadXServerName()
        {
            // Read only from the local-machine key. A missing value gives an empty string, never
            // null.
            object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_LOCAL_MACHINE + reg_path, key_xservername, null);

            if (RegValue != null)
                return RegValue.ToString();
            else
                return "";
        }

        public static int ReadConnectionCheckInteval()
        {
            try
            {
                object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "CONNECTIONCHECKINTERVAL", null);

                // Example: a missing value (null becomes 0) or -1 gives 600, 5000 gives 3600, and
                // 900 stays 900. A non-numeric string throws, and the catch also returns 600.
                if (Convert.ToInt32(RegValue) <= 0)
                    return 600;
                else if (Convert.ToInt32(RegValue) > 3600)
                    return 3600;
                else
                    return Convert.ToInt32(RegValue);
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to read connection check interval" + Logging.FormatError(ex), Logging.MsgTypes.msgError, "Config.ReadToolbarPosition");
                return 600;
            }
        }

        public static bool ReadToolbarPosition(string app)
        {
            try
            {
                // Value names are built from the app prefix, so app "Mail" reads MailTbLeft,
                // MailTbTop and so on. Missing values become 0 through Convert.ToInt32(null).
                ToolbarPosition.Left = Convert.ToInt32(Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, app + "TbLeft", null));
                ToolbarPosition.Top = Convert.ToInt32(Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, app + "TbTop", null));
                ToolbarPosition.Width = Convert.ToInt32(Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, app + "TbWidth", null));
                ToolbarPosition.Height = Convert.ToInt32(Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, app + "TbHeight", null));
                ToolbarPosition.RowIndex = Convert.ToInt32(Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, app + "TbRowIndex", null));
                ToolbarPosition.Visible = false;
                // Visible is true only for a nonzero stored value, so a missing TbVisible leaves
                // it false.
                if (Convert.ToInt32(Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, app + "TbVisible", null)) != 0)
                {
                    ToolbarPosition.Visible = true;
                }

                // TbPosition is the only value that gets an explicit default, msoBarTop, when it
                // is missing.
                if (Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, app + "TbPosition", null) == null)
                {
                    ToolbarPosition.Position = Convert.ToInt32(Microsoft.Office.Core.MsoBarPosition.msoBarTop);
                }
                else
                {
                    ToolbarPosition.Position = Convert.ToInt32(Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, app + "TbPosition", null));
                }

                return true;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to read toolbar position " + ex.Message, Logging.MsgTypes.msgError, "Config.ReadToolbarPosition");
                // On failure the fields are reset to fixed values: zero size at the origin, row
                // index -1, top position and visible. The method then returns false.
                ToolbarPosition.Left = 0;
                ToolbarPosition.Top = 0;
                ToolbarPosition.Width = 0;
                ToolbarPosition.Height = 0;
                ToolbarPosition.RowIndex = -1;
                ToolbarPosition.Position = Convert.ToInt32(Microsoft.Office.Core.MsoBarPosition.msoBarTop);
                ToolbarPosition.Visible = true;
            }
            return false;
        }

        /// <summary>
        /// This function saves the last configuration setting for deletion.
        /// </summary>
        /// <param name="newVal"></param>
        public static void SaveLASTDELETECHECKBOXSTATUS(bool newVal)
        {
            // The global is updated before the write, so it changes even when SetValue throws.
            GlobalStuff.mLastDeleteCheckboxStatus = newVal;

            int iNew = 0;
            if (newVal)
                iNew = 1;
            Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "LASTDELETECHECKBOXSTATUS", iNew as object, RegistryValueKind.DWord);
        }




        /// <summary>
        /// Save the new flag for the DISABLEADDIN flag.
        /// </summary>
        /// <param name="newVal"></param>
        public static void SaveDisableFlag(bool newVal)
        {
            int iNew;
            if (newVal)
                iNew = 1;
            else
                iNew = 0;

            // Registry value names are case-insensitive, so DisableAddin is the same value as the
            // DISABLEADDIN filled in by CopyRegistryKey. SetValue infers the kind from the int and
            // stores a DWORD.
            Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "DisableAddin", iNew as object);
        }

        /// <summary>
        /// This function checks the configured flag to see if the user has disabled 
        /// the add in explicitely.
        /// </summary>
        /// <returns></returns>
        public static bool CheckDisableFlag()
        {
            // Returns true only for a numeric nonzero value. A missing or text value gives false.
            object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "DisableAddin", null);
            if (RegValue == null)
                return false;

            double ply;
            if (!(double.TryParse(RegValue.ToString(), out ply)))
                return false;

            if (Convert.ToInt32(RegValue) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public static void Save_AutosynchronizeProperty(bool val)
        {
            int iNew = 0;
            if (val)
                iNew = 1;
            // This is the same value as OFTAUTOSYNCHRONIZE in CheckUserRegistryKeys, since value
            // names ignore case. ReadBasicConfiguration reads it through ReadRegKey.
            Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "OFTAutosynchronize", iNew as object, RegistryValueKind.DWord);
        }

        public static void Save_AutosynchronizeEndProperty(bool val)
        {
            int iNew = 0;
            if (val)
                iNew = 1;
            // Stored as a DWORD so that Convert.ToBoolean in ReadBasicConfiguration reads it as
            // true or false.
            Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "OFTAutosynchronizeEnd", iNew as object, RegistryValueKind.DWord);
        }





        public static bool WriteSHOWOFFLINEWINDOW(bool bVal)
        {
            int iVal = 0;
            if (bVal)
            {
                iVal = 1;
            }
            try
            {
                // A registry exception returns false. The value reads back through
                // OfflineBoolKey1, where 0 gives false and 1 gives true.
                Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "SHOWOFFLINEWINDOW", iVal, RegistryValueKind.DWord);
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static bool WriteBACKGROUNDSYNCENABLED(bool bVal)
        {
            int iVal = 0;
            if (bVal)
            {
                iVal = 1;
            }
            try
            {
                // A registry exception returns false. ReadBACKGROUNDSYNCENABLED reads the 0 or 1
                // back as false or true.
                Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "BACKGROUNDSYNCENABLED", iVal, RegistryValueKind.DWord);
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static void WriteBACKGROUNDSYNCINTERVAL(int lVal)
        {
            // Stored unchecked, and ReadBACKGROUNDSYNCINTERVAL returns it as it is, including 0 or
            // a negative number.
            Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "BACKGROUNDSYNCINTERVAL", lVal, RegistryValueKind.DWord);
        }

        public static void WritePersonalFormsPublished(int lVal)
        {
            // Read back by ReadBoolRegKey, so any nonzero number becomes true.
            Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "PERSONALFORMSPUBLISHED", lVal, RegistryValueKind.DWord);
        }

        public static void WriteEnableToolbar(bool newVal)
        {
            int iNew = 0;
            if (newVal)
                iNew = 1;

            // Read back as 0 or 1 by OfflineIntKey and as a bool by ReadEnableToolbar.
            Registry.SetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "TOOLBARENABLED", iNew, RegistryValueKind.DWord);
        }


        /// <summary>
        /// This function deletes all the configuration entries that have been stored
        /// for the Add-In under the HKEY_CURRENT_USER section of the registry.
        /// </summary>
        public static void ResetUserRegistryKeys()
        {
            Logging.DebugMessage("Checking HKEY_CURRENT_USER keys", Logging.MsgTypes.msgDebug, "Config.ResetUserRegistryKeys");

            // Only values under the new current-user path are deleted. A later
            // CheckUserRegistryKeys refills the keys it handles from the machine key or its
            // defaults. Values it does not handle stay absent until something writes them again.
            DeleteRegistryKey("OFTAUTOSYNCHRONIZE", reg_path);
            DeleteRegistryKey("OFTAUTOSYNCHRONIZEEND", reg_path);

            DeleteRegistryKey("CACHELIMIT", reg_path);
            DeleteRegistryKey("CACHEDATELIMIT", reg_path);
            DeleteRegistryKey("CACHELIMITBYDATE", reg_path);
            DeleteRegistryKey("EXPLICITOFFLINESETTINGS", reg_path);
            DeleteRegistryKey("REFRESHOFFLINEFOLDERSATSTARTUP", reg_path);
            DeleteRegistryKey("ALLOWSEARCHFORNEWFOLDERS", reg_path);

            DeleteRegistryKey("DONOTUSECACHEONLINE", reg_path);

            DeleteRegistryKey("BACKGROUNDSYNCENABLED", reg_path);
            DeleteRegistryKey("BACKGROUNDSYNCINTERVAL", reg_path);

            DeleteRegistryKey("SHOWOFFLINEWINDOW", reg_path);
            DeleteRegistryKey("DISABLEADDIN", reg_path);
            DeleteRegistryKey("TOTALDISABLEADDIN", reg_path);

            DeleteRegistryKey("PERSONALFORMSPUBLISHED", reg_path);
            DeleteRegistryKey("AUTOPUBLISHPERSONALFORMS", reg_path);

            DeleteRegistryKey("PUBLISHVISIBLE", reg_path);

            DeleteRegistryKey("TOOLBARENABLED", reg_path);
            DeleteRegistryKey("DIAGNOSTICENABLED", reg_path);
            DeleteRegistryKey("FIXEDMENU", reg_path);
            DeleteRegistryKey("MENUENABLED", reg_path);

            DeleteRegistryKey("RETRIEVESERVER", reg_path);
            DeleteRegistryKey("ARCHIVESERVER", reg_path);
            DeleteRegistryKey("ADDINSAVEBODY", reg_path);
            DeleteRegistryKey("ADDINUSEHTML", reg_path);
            DeleteRegistryKey("UNICODECONTROLS", reg_path);
            DeleteRegistryKey("USEUNICODEMSG", reg_path);

            Logging.DebugMessage("End ", Logging.MsgTypes.msgDebug, "Config.ResetUserRegistryKeys");
        }


        /// <summary>
        /// This function deletes a registry value under HKEY_CURRENT_USER.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="path"></param>
        private static void DeleteRegistryKey(string key, string path)
        {
            // Registry.CurrentUser.OpenSubKey needs a path relative to the hive, so the leading
            // backslash of reg_path or reg_old_path is removed and the path starts with SOFTWARE\.
            path = path.TrimStart(new char[] { '\\' });
            // Opened writable. If the key does not exist, rk is null and nothing is deleted.
            // OpenSubKey sits outside the try, so an access error there reaches the caller.
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(path, true);
            try
            {
                if (rk != null)
                {
                    // Passing false for throwOnMissingValue makes deleting an absent value a
                    // no-op, so callers need not check first.
                    rk.DeleteValue(key, false);
                    Logging.DebugMessage("Delete registry key >> " + key, Logging.MsgTypes.msgDebug, "Config.DeleteRegistryKey");
                }
            }
            finally
            {
                if (rk != null)
                    ((IDisposable)rk).Dispose();
            }
        }

        public static bool CheckTotalDisableFlag()
        {
            // This is the same value as TOTALDISABLEADDIN, which AlwaysCopyRegistryKey rewrites.
            // int.TryParse accepts only whole numbers, so "2" gives true, while "1.0" or a missing
            // value gives false.
            object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "TotalDisableAddin", null);
            if (RegValue != null)
            {
                int iResult;
                if (int.TryParse(RegValue.ToString(), out iResult))
                {
                    if (iResult == 0)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                return false;
            }

            return false;
        }

        /// <summary>
        /// This function reads the flag which indicates wether the toolbar is to be enabled or not.
        /// </summary>
        /// <returns></returns>
        public static bool ReadEnableToolbar()
        {
            // Unlike OfflineIntKey, which ReadBasicConfiguration uses for the same value, this
            // returns false for a missing value. The default of 1 filled in by
            // CheckUserRegistryKeys gives true.
            object RegValue = Registry.GetValue(GlobalStuff.RegistryHives.HKEY_CURRENT_USER + reg_path, "TOOLBARENABLED", null);
            if (RegValue != null)
            {
                int iResult;
                if (int.TryParse(RegValue.ToString(), out iResult))
                {
                    if (iResult == 0)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                return false;
            }

            return false;
        }
    }
}
