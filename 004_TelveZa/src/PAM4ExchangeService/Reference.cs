namespace TelveZa.PAM4ExchangeService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/exchangePAMWS/")]
    public partial class RestoreInfoEx {
        
        private int mBXIDField;
        
        private int actionField;
        
        private int flagsField;
        
        private string eNTRYIDField;
        
        private string fOLDERIDField;
        
        private string dOCIDField;
        
        private int versionField;
        
        private int deleteFromArchiveField;
        
        private int leaveShortcutField;

        private int isPublicField;

        /// <remarks/>
        public int MBXID {
            get {
                return this.mBXIDField;
            }
            set {
                this.mBXIDField = value;
            }
        }
        
        /// <remarks/>
        public int Action {
            get {
                return this.actionField;
            }
            set {
                this.actionField = value;
            }
        }
        
        /// <remarks/>
        public int Flags {
            get {
                return this.flagsField;
            }
            set {
                this.flagsField = value;
            }
        }
        
        /// <remarks/>
        public string ENTRYID {
            get {
                return this.eNTRYIDField;
            }
            set {
                this.eNTRYIDField = value;
            }
        }
        
        /// <remarks/>
        public string FOLDERID {
            get {
                return this.fOLDERIDField;
            }
            set {
                this.fOLDERIDField = value;
            }
        }
        
        /// <remarks/>
        public string DOCID {
            get {
                return this.dOCIDField;
            }
            set {
                this.dOCIDField = value;
            }
        }
        
        /// <remarks/>
        public int Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        public int DeleteFromArchive {
            get {
                return this.deleteFromArchiveField;
            }
            set {
                this.deleteFromArchiveField = value;
            }
        }
        
        /// <remarks/>
        public int LeaveShortcut {
            get {
                return this.leaveShortcutField;
            }
            set {
                this.leaveShortcutField = value;
            }
        }

        /// <remarks/>
        public int IsPublic {
            get {
                return this.isPublicField;
            }
            set {
                this.isPublicField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/exchangePAMWS/")]
    public partial class ArchiveResultEx {
        
        private int errorCodeField;
        
        private string errorTextField;
        
        private string dOCIDField;
        
        /// <remarks/>
        public int ErrorCode {
            get {
                return this.errorCodeField;
            }
            set {
                this.errorCodeField = value;
            }
        }
        
        /// <remarks/>
        public string ErrorText {
            get {
                return this.errorTextField;
            }
            set {
                this.errorTextField = value;
            }
        }
        
        /// <remarks/>
        public string DOCID {
            get {
                return this.dOCIDField;
            }
            set {
                this.dOCIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/exchangePAMWS/")]
    public partial class ExtraArchiveInfoEx {
        
        private int flagsField;
        
        private int valueField;
        
        private string stringValueField;
        
        /// <remarks/>
        public int Flags {
            get {
                return this.flagsField;
            }
            set {
                this.flagsField = value;
            }
        }
        
        /// <remarks/>
        public int Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        /// <remarks/>
        public string StringValue {
            get {
                return this.stringValueField;
            }
            set {
                this.stringValueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/exchangePAMWS/")]
    public partial class HSMInfoEx {
        
        private int retentionCategoryIDField;
        
        /// <remarks/>
        public int RetentionCategoryID {
            get {
                return this.retentionCategoryIDField;
            }
            set {
                this.retentionCategoryIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/exchangePAMWS/")]
    public partial class ArchiveInfoEx {
        
        private int mBXIDField;
        
        private int actionField;
        
        private int flagsField;
        
        private string parentFolderField;
        
        private string eNTRYIDField;
        
        private string sTOREIDField;
        
        private HSMInfoEx hSMINFOField;
        
        private ExtraArchiveInfoEx extraInfoField;
        
        /// <remarks/>
        public int MBXID {
            get {
                return this.mBXIDField;
            }
            set {
                this.mBXIDField = value;
            }
        }
        
        /// <remarks/>
        public int Action {
            get {
                return this.actionField;
            }
            set {
                this.actionField = value;
            }
        }
        
        /// <remarks/>
        public int Flags {
            get {
                return this.flagsField;
            }
            set {
                this.flagsField = value;
            }
        }
        
        /// <remarks/>
        public string ParentFolder {
            get {
                return this.parentFolderField;
            }
            set {
                this.parentFolderField = value;
            }
        }
        
        /// <remarks/>
        public string ENTRYID {
            get {
                return this.eNTRYIDField;
            }
            set {
                this.eNTRYIDField = value;
            }
        }
        
        /// <remarks/>
        public string STOREID {
            get {
                return this.sTOREIDField;
            }
            set {
                this.sTOREIDField = value;
            }
        }
        
        /// <remarks/>
        public HSMInfoEx HSMINFO {
            get {
                return this.hSMINFOField;
            }
            set {
                this.hSMINFOField = value;
            }
        }
        
        /// <remarks/>
        public ExtraArchiveInfoEx ExtraInfo {
            get {
                return this.extraInfoField;
            }
            set {
                this.extraInfoField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/exchangePAMWS/")]
    public partial class MessagePropertiesInfo {
        
        private string uRLField;
        
        private string currentUserField;
        
        private int mBXIDField;
        
        private string entryIdField;
        
        private string folderIdField;
        
        private string storeIdField;
        
        private string dOCIDField;
        
        private int storeTypeField;
        
        /// <remarks/>
        public string URL {
            get {
                return this.uRLField;
            }
            set {
                this.uRLField = value;
            }
        }
        
        /// <remarks/>
        public string CurrentUser {
            get {
                return this.currentUserField;
            }
            set {
                this.currentUserField = value;
            }
        }
        
        /// <remarks/>
        public int MBXID {
            get {
                return this.mBXIDField;
            }
            set {
                this.mBXIDField = value;
            }
        }
        
        /// <remarks/>
        public string EntryId {
            get {
                return this.entryIdField;
            }
            set {
                this.entryIdField = value;
            }
        }
        
        /// <remarks/>
        public string FolderId {
            get {
                return this.folderIdField;
            }
            set {
                this.folderIdField = value;
            }
        }
        
        /// <remarks/>
        public string StoreId {
            get {
                return this.storeIdField;
            }
            set {
                this.storeIdField = value;
            }
        }
        
        /// <remarks/>
        public string DOCID {
            get {
                return this.dOCIDField;
            }
            set {
                this.dOCIDField = value;
            }
        }
        
        /// <remarks/>
        public int StoreType {
            get {
                return this.storeTypeField;
            }
            set {
                this.storeTypeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/exchangePAMWS/")]
    public partial class DeleteInfo {
        
        private string uRLField;
        
        private bool deleteFromArchiveField;
        
        private bool deleteOldVersionsField;
        
        private string currentUserField;
        
        private int mBXIDField;
        
        private string entryIdField;
        
        private string folderIdField;
        
        private string storeIdField;
        
        private string dOCIDField;
        
        private int storeTypeField;
        
        /// <remarks/>
        public string URL {
            get {
                return this.uRLField;
            }
            set {
                this.uRLField = value;
            }
        }
        
        /// <remarks/>
        public bool DeleteFromArchive {
            get {
                return this.deleteFromArchiveField;
            }
            set {
                this.deleteFromArchiveField = value;
            }
        }
        
        /// <remarks/>
        public bool DeleteOldVersions {
            get {
                return this.deleteOldVersionsField;
            }
            set {
                this.deleteOldVersionsField = value;
            }
        }
        
        /// <remarks/>
        public string CurrentUser {
            get {
                return this.currentUserField;
            }
            set {
                this.currentUserField = value;
            }
        }
        
        /// <remarks/>
        public int MBXID {
            get {
                return this.mBXIDField;
            }
            set {
                this.mBXIDField = value;
            }
        }
        
        /// <remarks/>
        public string EntryId {
            get {
                return this.entryIdField;
            }
            set {
                this.entryIdField = value;
            }
        }
        
        /// <remarks/>
        public string FolderId {
            get {
                return this.folderIdField;
            }
            set {
                this.folderIdField = value;
            }
        }
        
        /// <remarks/>
        public string StoreId {
            get {
                return this.storeIdField;
            }
            set {
                this.storeIdField = value;
            }
        }
        
        /// <remarks/>
        public string DOCID {
            get {
                return this.dOCIDField;
            }
            set {
                this.dOCIDField = value;
            }
        }
        
        /// <remarks/>
        public int StoreType {
            get {
                return this.storeTypeField;
            }
            set {
                this.storeTypeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/exchangePAMWS/")]
    public partial class NewInstanceInfo {
        
        private string uRLField;
        
        private int archiveMethodField;
        
        private bool bodyAsContentField;
        
        private bool hTMLBodyField;
        
        private string currentUserField;
        
        private int mBXIDField;
        
        private string mSGFileNameField;
        
        private string xMLFileNameField;
        
        private bool removePreviousVersionField;
        
        private int messageTypeField;
        
        private string entryIdField;
        
        private string folderIdField;
        
        private string storeIdField;
        
        private string dOCIDField;
        
        private int storeTypeField;
        
        /// <remarks/>
        public string URL {
            get {
                return this.uRLField;
            }
            set {
                this.uRLField = value;
            }
        }
        
        /// <remarks/>
        public int ArchiveMethod {
            get {
                return this.archiveMethodField;
            }
            set {
                this.archiveMethodField = value;
            }
        }
        
        /// <remarks/>
        public bool BodyAsContent {
            get {
                return this.bodyAsContentField;
            }
            set {
                this.bodyAsContentField = value;
            }
        }
        
        /// <remarks/>
        public bool HTMLBody {
            get {
                return this.hTMLBodyField;
            }
            set {
                this.hTMLBodyField = value;
            }
        }
        
        /// <remarks/>
        public string CurrentUser {
            get {
                return this.currentUserField;
            }
            set {
                this.currentUserField = value;
            }
        }
        
        /// <remarks/>
        public int MBXID {
            get {
                return this.mBXIDField;
            }
            set {
                this.mBXIDField = value;
            }
        }
        
        /// <remarks/>
        public string MSGFileName {
            get {
                return this.mSGFileNameField;
            }
            set {
                this.mSGFileNameField = value;
            }
        }
        
        /// <remarks/>
        public string XMLFileName {
            get {
                return this.xMLFileNameField;
            }
            set {
                this.xMLFileNameField = value;
            }
        }
        
        /// <remarks/>
        public bool RemovePreviousVersion {
            get {
                return this.removePreviousVersionField;
            }
            set {
                this.removePreviousVersionField = value;
            }
        }
        
        /// <remarks/>
        public int MessageType {
            get {
                return this.messageTypeField;
            }
            set {
                this.messageTypeField = value;
            }
        }
        
        /// <remarks/>
        public string EntryId {
            get {
                return this.entryIdField;
            }
            set {
                this.entryIdField = value;
            }
        }
        
        /// <remarks/>
        public string FolderId {
            get {
                return this.folderIdField;
            }
            set {
                this.folderIdField = value;
            }
        }
        
        /// <remarks/>
        public string StoreId {
            get {
                return this.storeIdField;
            }
            set {
                this.storeIdField = value;
            }
        }
        
        /// <remarks/>
        public string DOCID {
            get {
                return this.dOCIDField;
            }
            set {
                this.dOCIDField = value;
            }
        }
        
        /// <remarks/>
        public int StoreType {
            get {
                return this.storeTypeField;
            }
            set {
                this.storeTypeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/exchangePAMWS/")]
    public partial class RestoreInfo {
        
        private string uRLField;
        
        private bool deleteFromArchiveField;
        
        private bool deleteOldVersionsField;
        
        private string currentUserField;
        
        private int mBXIDField;
        
        private string entryIdField;
        
        private string folderIdField;
        
        private string storeIdField;
        
        private string dOCIDField;
        
        private int storeTypeField;

        private int versionField;

        private bool deleteShortcutField;

        /// <remarks/>
        public string URL {
            get {
                return this.uRLField;
            }
            set {
                this.uRLField = value;
            }
        }
        
        /// <remarks/>
        public bool DeleteFromArchive {
            get {
                return this.deleteFromArchiveField;
            }
            set {
                this.deleteFromArchiveField = value;
            }
        }
        
        /// <remarks/>
        public bool DeleteOldVersions {
            get {
                return this.deleteOldVersionsField;
            }
            set {
                this.deleteOldVersionsField = value;
            }
        }
        
        /// <remarks/>
        public string CurrentUser {
            get {
                return this.currentUserField;
            }
            set {
                this.currentUserField = value;
            }
        }
        
        /// <remarks/>
        public int MBXID {
            get {
                return this.mBXIDField;
            }
            set {
                this.mBXIDField = value;
            }
        }
        
        /// <remarks/>
        public string EntryId {
            get {
                return this.entryIdField;
            }
            set {
                this.entryIdField = value;
            }
        }
        
        /// <remarks/>
        public string FolderId {
            get {
                return this.folderIdField;
            }
            set {
                this.folderIdField = value;
            }
        }
        
        /// <remarks/>
        public string StoreId {
            get {
                return this.storeIdField;
            }
            set {
                this.storeIdField = value;
            }
        }
        
        /// <remarks/>
        public string DOCID {
            get {
                return this.dOCIDField;
            }
            set {
                this.dOCIDField = value;
            }
        }
        
        /// <remarks/>
        public int StoreType {
            get {
                return this.storeTypeField;
            }
            set {
                this.storeTypeField = value;
            }
        }
        
        /// <remarks/>
        public int Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        public bool DeleteShortcut {
            get {
                return this.deleteShortcutField;
            }
            set {
                this.deleteShortcutField = value;
            }
        }
    }
}
