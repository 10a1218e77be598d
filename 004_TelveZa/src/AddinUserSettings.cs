/*
 * Per-user settings for the full-text search window: display indexes, column widths and location
 * are stored as strings, and size as a Size. Each property reads and writes the
 * ApplicationSettingsBase indexer under a key matching its own name. Values persist only through
 * the base class's Save.
 */
namespace TelveZa {
    
    
    public class AddinUserSettings : global::System.Configuration.ApplicationSettingsBase {
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FullTextSearchDisplayIndexes {
            get {
                // The key string must match the property name exactly, or the lookup fails.
                return ((string)(this["FullTextSearchDisplayIndexes"]));
            }
            set {
                this["FullTextSearchDisplayIndexes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FullTextSearchColumnWidths {
            get {
                return ((string)(this["FullTextSearchColumnWidths"]));
            }
            set {
                this["FullTextSearchColumnWidths"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FullTextSearchLocation {
            get {
                return ((string)(this["FullTextSearchLocation"]));
            }
            set {
                this["FullTextSearchLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("723, 468")]
        public global::System.Drawing.Size FullTextSearchSize {
            get {
                return ((global::System.Drawing.Size)(this["FullTextSearchSize"]));
            }
            set {
                this["FullTextSearchSize"] = value;
            }
        }
    }
}
