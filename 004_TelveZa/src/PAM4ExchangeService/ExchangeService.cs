namespace TelveZa.PAM4ExchangeService {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2102.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lormezo.com/exchangePAMWS/")]
    public class MBXObject {
        
        private string cnField;
        
        private string rdnField;
        
        private string aliasField;
        
        private string pathField;
        
        private string displayNameField;
        
        private string guidField;
        
        private string sidField;
        
        private bool isImportReasonableField;
        
        public string cn {
            get {
                return this.cnField;
            }
            set {
                this.cnField = value;
            }
        }
        
        public string rdn {
            get {
                return this.rdnField;
            }
            set {
                this.rdnField = value;
            }
        }
        
        public string alias {
            get {
                return this.aliasField;
            }
            set {
                this.aliasField = value;
            }
        }
        
        public string path {
            get {
                return this.pathField;
            }
            set {
                this.pathField = value;
            }
        }
        
        public string displayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
            }
        }
        
        public string guid {
            get {
                return this.guidField;
            }
            set {
                this.guidField = value;
            }
        }
        
        public string sid {
            get {
                return this.sidField;
            }
            set {
                this.sidField = value;
            }
        }
        
        public bool isImportReasonable {
            get {
                return this.isImportReasonableField;
            }
            set {
                this.isImportReasonableField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2102.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lormezo.com/exchangePAMWS/")]
    public class ItemInfo {
        
        private long docSeqIdField;
        
        private string docGUIDField;
        
        private System.DateTime creationDateField;
        
        private System.DateTime receivedField;
        
        private int lifeTimeBeginField;
        
        private int retentionTimeField;
        
        private int lockDocumentField;
        
        private MsgTag[] tagsField;
        
        private int markedForDeletionField;
        
        public long DocSeqId {
            get {
                return this.docSeqIdField;
            }
            set {
                this.docSeqIdField = value;
            }
        }
        
        public string DocGUID {
            get {
                return this.docGUIDField;
            }
            set {
                this.docGUIDField = value;
            }
        }
        
        public System.DateTime CreationDate {
            get {
                return this.creationDateField;
            }
            set {
                this.creationDateField = value;
            }
        }
        
        public System.DateTime Received {
            get {
                return this.receivedField;
            }
            set {
                this.receivedField = value;
            }
        }
        
        public int LifeTimeBegin {
            get {
                return this.lifeTimeBeginField;
            }
            set {
                this.lifeTimeBeginField = value;
            }
        }
        
        public int RetentionTime {
            get {
                return this.retentionTimeField;
            }
            set {
                this.retentionTimeField = value;
            }
        }
        
        public int LockDocument {
            get {
                return this.lockDocumentField;
            }
            set {
                this.lockDocumentField = value;
            }
        }
        
        public MsgTag[] Tags {
            get {
                return this.tagsField;
            }
            set {
                this.tagsField = value;
            }
        }
        
        public int MarkedForDeletion {
            get {
                return this.markedForDeletionField;
            }
            set {
                this.markedForDeletionField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2102.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lormezo.com/exchangePAMWS/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MsgTagCount))]
    public class MsgTag {
        
        private int idField;
        
        private string nameField;
        
        private string commonGuidField;
        
        private int ownerMbxIdField;
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string CommonGuid {
            get {
                return this.commonGuidField;
            }
            set {
                this.commonGuidField = value;
            }
        }
        
        public int OwnerMbxId {
            get {
                return this.ownerMbxIdField;
            }
            set {
                this.ownerMbxIdField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2102.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lormezo.com/exchangePAMWS/")]
    public class MsgTagCount : MsgTag {
        
        private int docCountField;
        
        private bool isGlobalField;
        
        private string ownerNameField;
        
        private string locationNameField;
        
        public int DocCount {
            get {
                return this.docCountField;
            }
            set {
                this.docCountField = value;
            }
        }
        
        public bool IsGlobal {
            get {
                return this.isGlobalField;
            }
            set {
                this.isGlobalField = value;
            }
        }
        
        public string OwnerName {
            get {
                return this.ownerNameField;
            }
            set {
                this.ownerNameField = value;
            }
        }
        
        public string LocationName {
            get {
                return this.locationNameField;
            }
            set {
                this.locationNameField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2102.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lormezo.com/exchangePAMWS/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExpRecipient))]
    public class Recipient {
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2102.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lormezo.com/exchangePAMWS/")]
    public class ExpRecipient : Recipient {
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2102.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lormezo.com/exchangePAMWS/")]
    public class ExpGenericError {
        
        private int errorCodeField;
        
        private string errorMessageField;
        
        public int ErrorCode {
            get {
                return this.errorCodeField;
            }
            set {
                this.errorCodeField = value;
            }
        }
        
        public string ErrorMessage {
            get {
                return this.errorMessageField;
            }
            set {
                this.errorMessageField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2102.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lormezo.com/exchangePAMWS/")]
    public class ExpMBXFolder {
        
        private int idField;
        
        private int mBXIDField;
        
        private string nameField;
        
        private string folderPathField;
        
        private int parentField;
        
        private bool hasFoldersField;
        
        private string entryIDField;
        
        private string folderClassField;
        
        private int flagField;
        
        private int folderIDField;
        
        private bool hasChildField;
        
        private bool isArchiveFolderField;
        
        private bool isMailboxFolderField;
        
        private int itemCountField;
        
        public int ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public int MBXID {
            get {
                return this.mBXIDField;
            }
            set {
                this.mBXIDField = value;
            }
        }
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string FolderPath {
            get {
                return this.folderPathField;
            }
            set {
                this.folderPathField = value;
            }
        }
        
        public int Parent {
            get {
                return this.parentField;
            }
            set {
                this.parentField = value;
            }
        }
        
        public bool HasFolders {
            get {
                return this.hasFoldersField;
            }
            set {
                this.hasFoldersField = value;
            }
        }
        
        public string EntryID {
            get {
                return this.entryIDField;
            }
            set {
                this.entryIDField = value;
            }
        }
        
        public string FolderClass {
            get {
                return this.folderClassField;
            }
            set {
                this.folderClassField = value;
            }
        }
        
        public int Flag {
            get {
                return this.flagField;
            }
            set {
                this.flagField = value;
            }
        }
        
        public int FolderID {
            get {
                return this.folderIDField;
            }
            set {
                this.folderIDField = value;
            }
        }
        
        public bool HasChild {
            get {
                return this.hasChildField;
            }
            set {
                this.hasChildField = value;
            }
        }
        
        public bool IsArchiveFolder {
            get {
                return this.isArchiveFolderField;
            }
            set {
                this.isArchiveFolderField = value;
            }
        }
        
        public bool IsMailboxFolder {
            get {
                return this.isMailboxFolderField;
            }
            set {
                this.isMailboxFolderField = value;
            }
        }
        
        public int ItemCount {
            get {
                return this.itemCountField;
            }
            set {
                this.itemCountField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2102.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lormezo.com/exchangePAMWS/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExpMBXFolderInfoWithPath))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExpMBXFolderInfo))]
    public class ExpMBXFolderInfo2 {
        
        private int idField;
        
        private int mBXIDField;
        
        private string nameField;

        private int parentField;
        
        private bool hasFoldersField;
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public int MBXID {
            get {
                return this.mBXIDField;
            }
            set {
                this.mBXIDField = value;
            }
        }
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public int Parent {
            get {
                return this.parentField;
            }
            set {
                this.parentField = value;
            }
        }
        
        public bool HasFolders {
            get {
                return this.hasFoldersField;
            }
            set {
                this.hasFoldersField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2102.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lormezo.com/exchangePAMWS/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExpMBXFolderInfo))]
    public class ExpMBXFolderInfoWithPath : ExpMBXFolderInfo2 {
        
        private string folderPathField;
        
        private string pathField;
        
        public string FolderPath {
            get {
                return this.folderPathField;
            }
            set {
                this.folderPathField = value;
            }
        }
        
        public string Path {
            get {
                return this.pathField;
            }
            set {
                this.pathField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2102.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lormezo.com/exchangePAMWS/")]
    public class ExpMBXFolderInfo : ExpMBXFolderInfoWithPath {
        
        private int folderIDField;
        
        private string ewsIdField;
        
        private bool hasChildField;
        
        private int flagField;
        
        private string entryIDField;
        
        private int itemCountField;
        
        private string folderClassField;
        
        private bool isMailboxFolderField;
        
        private bool isArchiveFolderField;
        
        public int FolderID {
            get {
                return this.folderIDField;
            }
            set {
                this.folderIDField = value;
            }
        }
        
        public string EwsId {
            get {
                return this.ewsIdField;
            }
            set {
                this.ewsIdField = value;
            }
        }
        
        public bool HasChild {
            get {
                return this.hasChildField;
            }
            set {
                this.hasChildField = value;
            }
        }
        
        public int Flag {
            get {
                return this.flagField;
            }
            set {
                this.flagField = value;
            }
        }
        
        public string EntryID {
            get {
                return this.entryIDField;
            }
            set {
                this.entryIDField = value;
            }
        }
        
        public int ItemCount {
            get {
                return this.itemCountField;
            }
            set {
                this.itemCountField = value;
            }
        }
        
        public string FolderClass {
            get {
                return this.folderClassField;
            }
            set {
                this.folderClassField = value;
            }
        }
        
        public bool IsMailboxFolder {
            get {
                return this.isMailboxFolderField;
            }
            set {
                this.isMailboxFolderField = value;
            }
        }
        
        public bool IsArchiveFolder {
            get {
                return this.isArchiveFolderField;
            }
            set {
                this.isArchiveFolderField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2102.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lormezo.com/exchangePAMWS/")]
    public class ExpMBXMinimumItemInfo {
        
        private string dOCSEQIDField;
        
        private string dOCGUIDField;
        
        private int lOCATIONIDField;
        
        private int mBXIDField;
        
        private string entryIDField;
        
        private string ewsIdField;
        
        private string messageClassField;
        
        private System.DateTime pamActionDateField;
        
        private string folderPathField;
        
        public string DOCSEQID {
            get {
                return this.dOCSEQIDField;
            }
            set {
                this.dOCSEQIDField = value;
            }
        }
        
        public string DOCGUID {
            get {
                return this.dOCGUIDField;
            }
            set {
                this.dOCGUIDField = value;
            }
        }
        
        public int LOCATIONID {
            get {
                return this.lOCATIONIDField;
            }
            set {
                this.lOCATIONIDField = value;
            }
        }
        
        public int MBXID {
            get {
                return this.mBXIDField;
            }
            set {
                this.mBXIDField = value;
            }
        }
        
        public string EntryID {
            get {
                return this.entryIDField;
            }
            set {
                this.entryIDField = value;
            }
        }
        
        public string EwsId {
            get {
                return this.ewsIdField;
            }
            set {
                this.ewsIdField = value;
            }
        }
        
        public string MessageClass {
            get {
                return this.messageClassField;
            }
            set {
                this.messageClassField = value;
            }
        }
        
        public System.DateTime PamActionDate {
            get {
                return this.pamActionDateField;
            }
            set {
                this.pamActionDateField = value;
            }
        }
        
        public string FolderPath {
            get {
                return this.folderPathField;
            }
            set {
                this.folderPathField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2102.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lormezo.com/exchangePAMWS/")]
    public class ExpRestoreStruct {
        
        private int restoreWithoutPAMPropsField;
        
        private int mBXIDField;
        
        private string entryIDField;
        
        private int isPublicField;
        
        private int deleteFromArchiveField;
        
        private int leaveShortcutField;
        
        private int actionField;
        
        private expErrorCodes errorCodeField;
        
        private string dOCIDField;
        
        private string folderIDField;
        
        private int retentionTimeField;
        
        private int versionField;
        
        private string errorTextField;
        
        private ArchiveExtraInfo extraInfoField;
        
        public int RestoreWithoutPAMProps {
            get {
                return this.restoreWithoutPAMPropsField;
            }
            set {
                this.restoreWithoutPAMPropsField = value;
            }
        }
        
        public int MBXID {
            get {
                return this.mBXIDField;
            }
            set {
                this.mBXIDField = value;
            }
        }
        
        public string EntryID {
            get {
                return this.entryIDField;
            }
            set {
                this.entryIDField = value;
            }
        }
        
        public int IsPublic {
            get {
                return this.isPublicField;
            }
            set {
                this.isPublicField = value;
            }
        }
        
        public int DeleteFromArchive {
            get {
                return this.deleteFromArchiveField;
            }
            set {
                this.deleteFromArchiveField = value;
            }
        }
        
        public int LeaveShortcut {
            get {
                return this.leaveShortcutField;
            }
            set {
                this.leaveShortcutField = value;
            }
        }
        
        public int Action {
            get {
                return this.actionField;
            }
            set {
                this.actionField = value;
            }
        }
        
        public expErrorCodes ErrorCode {
            get {
                return this.errorCodeField;
            }
            set {
                this.errorCodeField = value;
            }
        }
        
        public string DOCID {
            get {
                return this.dOCIDField;
            }
            set {
                this.dOCIDField = value;
            }
        }
        
        public string FolderID {
            get {
                return this.folderIDField;
            }
            set {
                this.folderIDField = value;
            }
        }
        
        public int RetentionTime {
            get {
                return this.retentionTimeField;
            }
            set {
                this.retentionTimeField = value;
            }
        }
        
        public int Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        public string ErrorText {
            get {
                return this.errorTextField;
            }
            set {
                this.errorTextField = value;
            }
        }
        
        public ArchiveExtraInfo ExtraInfo {
            get {
                return this.extraInfoField;
            }
            set {
                this.extraInfoField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2102.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lormezo.com/exchangePAMWS/")]
    public class ArchiveExtraInfo {
        
        private int templateIDField;
        
        private int extraValueField;
        
        private string extraStringField;
        
        private string htmlTemplateField;
        
        public int TemplateID {
            get {
                return this.templateIDField;
            }
            set {
                this.templateIDField = value;
            }
        }
        
        public int ExtraValue {
            get {
                return this.extraValueField;
            }
            set {
                this.extraValueField = value;
            }
        }
        
        public string ExtraString {
            get {
                return this.extraStringField;
            }
            set {
                this.extraStringField = value;
            }
        }
        
        public string HtmlTemplate {
            get {
                return this.htmlTemplateField;
            }
            set {
                this.htmlTemplateField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2102.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lormezo.com/exchangePAMWS/")]
    public class ExpStatMailboxSize {
        
        private int mBXIDField;
        
        private long messageSizeField;
        
        private long archiveSizeField;
        
        private long shortcutSizeField;
        
        private long delMessageSizeField;
        
        private long delArchiveSizeField;
        
        private long delShortcutSizeField;
        
        private int documentCountField;
        
        private int documentVersionCountField;
        
        private int delDocumentCountField;
        
        private int delDocumentVersionCountField;

        private long exchangeSizeField;
        
        public int MBXID {
            get {
                return this.mBXIDField;
            }
            set {
                this.mBXIDField = value;
            }
        }
        
        public long MessageSize {
            get {
                return this.messageSizeField;
            }
            set {
                this.messageSizeField = value;
            }
        }
        
        public long ArchiveSize {
            get {
                return this.archiveSizeField;
            }
            set {
                this.archiveSizeField = value;
            }
        }
        
        public long ShortcutSize {
            get {
                return this.shortcutSizeField;
            }
            set {
                this.shortcutSizeField = value;
            }
        }
        
        public long DelMessageSize {
            get {
                return this.delMessageSizeField;
            }
            set {
                this.delMessageSizeField = value;
            }
        }
        
        public long DelArchiveSize {
            get {
                return this.delArchiveSizeField;
            }
            set {
                this.delArchiveSizeField = value;
            }
        }
        
        public long DelShortcutSize {
            get {
                return this.delShortcutSizeField;
            }
            set {
                this.delShortcutSizeField = value;
            }
        }
        
        public int DocumentCount {
            get {
                return this.documentCountField;
            }
            set {
                this.documentCountField = value;
            }
        }
        
        public int DocumentVersionCount {
            get {
                return this.documentVersionCountField;
            }
            set {
                this.documentVersionCountField = value;
            }
        }
        
        public int DelDocumentCount {
            get {
                return this.delDocumentCountField;
            }
            set {
                this.delDocumentCountField = value;
            }
        }
        
        public int DelDocumentVersionCount {
            get {
                return this.delDocumentVersionCountField;
            }
            set {
                this.delDocumentVersionCountField = value;
            }
        }
        
        public long ExchangeSize {
            get {
                return this.exchangeSizeField;
            }
            set {
                this.exchangeSizeField = value;
            }
        }
    }

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2102.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lormezo.com/exchangePAMWS/")]
public class ExpMailboxInfo {
        
        private int mBXIDField;
        
        private int azureADMbxIdField;
        
        private int azureADSyncedField;
        
        private bool sMTPEnabledField;
        
        private string serverNameField;
        
        private string aliasField;
        
        private string displayNameField;
        
        private string logonNameField;
        
        private string emailField;
        
        private int activatedField;
        
        private int deletedField;
        
        private System.DateTime deletedDateField;
        
        private System.DateTime creationDateField;
        
        private string gUIDField;
        
        private int hardQuotaLimitField;
        
        private int useDefaultLimitField;
        
        private int lockedUpdateField;
        
        private int mailboxTypeField;
        
        private string lDAPPATHField;
        
        private string rDNField;
        
        private string mailboxDNField;
        
        private int hOMESERVERIDField;
        
        private string sIDField;
        
        private int iNFOSTOREIDField;

        private int storeQuotaLimitField;
        
        private string domainNameField;
        
        private string serverDNField;
        
        private short legalHoldField;
        
        private string proxyAddressesField;
        
        public int MBXID {
            get {
                return this.mBXIDField;
            }
            set {
                this.mBXIDField = value;
            }
        }
        
        public int AzureADMbxId {
            get {
                return this.azureADMbxIdField;
            }
            set {
                this.azureADMbxIdField = value;
            }
        }
        
        public int AzureADSynced {
            get {
                return this.azureADSyncedField;
            }
            set {
                this.azureADSyncedField = value;
            }
        }
        
        public bool SMTPEnabled {
            get {
                return this.sMTPEnabledField;
            }
            set {
                this.sMTPEnabledField = value;
            }
        }
        
        public string ServerName {
            get {
                return this.serverNameField;
            }
            set {
                this.serverNameField = value;
            }
        }
        
        public string Alias {
            get {
                return this.aliasField;
            }
            set {
                this.aliasField = value;
            }
        }
        
        public string DisplayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
            }
        }
        
        public string LogonName {
            get {
                return this.logonNameField;
            }
            set {
                this.logonNameField = value;
            }
        }
        
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        public int Activated {
            get {
                return this.activatedField;
            }
            set {
                this.activatedField = value;
            }
        }
        
        public int Deleted {
            get {
                return this.deletedField;
            }
            set {
                this.deletedField = value;
            }
        }
        
        public System.DateTime DeletedDate {
            get {
                return this.deletedDateField;
            }
            set {
                this.deletedDateField = value;
            }
        }
        
        public System.DateTime CreationDate {
            get {
                return this.creationDateField;
            }
            set {
                this.creationDateField = value;
            }
        }
        
        public string GUID {
            get {
                return this.gUIDField;
            }
            set {
                this.gUIDField = value;
            }
        }
        
        public int HardQuotaLimit {
            get {
                return this.hardQuotaLimitField;
            }
            set {
                this.hardQuotaLimitField = value;
            }
        }
        
        public int UseDefaultLimit {
            get {
                return this.useDefaultLimitField;
            }
            set {
                this.useDefaultLimitField = value;
            }
        }
        
        public int LockedUpdate {
            get {
                return this.lockedUpdateField;
            }
            set {
                this.lockedUpdateField = value;
            }
        }
        
        public int MailboxType {
            get {
                return this.mailboxTypeField;
            }
            set {
                this.mailboxTypeField = value;
            }
        }
        
        public string LDAPPATH {
            get {
                return this.lDAPPATHField;
            }
            set {
                this.lDAPPATHField = value;
            }
        }
        
        public string RDN {
            get {
                return this.rDNField;
            }
            set {
                this.rDNField = value;
            }
        }
        
        public string MailboxDN {
            get {
                return this.mailboxDNField;
            }
            set {
                this.mailboxDNField = value;
            }
        }
        
        public int HOMESERVERID {
            get {
                return this.hOMESERVERIDField;
            }
            set {
                this.hOMESERVERIDField = value;
            }
        }
        
        public string SID {
            get {
                return this.sIDField;
            }
            set {
                this.sIDField = value;
            }
        }
        
        public int INFOSTOREID {
            get {
                return this.iNFOSTOREIDField;
            }
            set {
                this.iNFOSTOREIDField = value;
            }
        }
        
        public int StoreQuotaLimit {
            get {
                return this.storeQuotaLimitField;
            }
            set {
                this.storeQuotaLimitField = value;
            }
        }
        
        public string DomainName {
            get {
                return this.domainNameField;
            }
            set {
                this.domainNameField = value;
            }
        }
        
        public string ServerDN {
            get {
                return this.serverDNField;
            }
            set {
                this.serverDNField = value;
            }
        }
        
        public short LegalHold {
            get {
                return this.legalHoldField;
            }
            set {
                this.legalHoldField = value;
            }
        }
        
        public string ProxyAddresses {
            get {
                return this.proxyAddressesField;
            }
            set {
                this.proxyAddressesField = value;
            }
        }
}
        
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2102.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lormezo.com/exchangePAMWS/")]
    public class ExpMBXItemGUID {
        
        private int locationIDField;
        
        private string dOCGUIDField;
        
        public int LocationID {
            get {
                return this.locationIDField;
            }
            set {
                this.locationIDField = value;
            }
        }
        
        public string DOCGUID {
            get {
                return this.dOCGUIDField;
            }
            set {
                this.dOCGUIDField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2102.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lormezo.com/exchangePAMWS/")]
    public class KVPOfStringString {
        
        private string keyField;
        
        private string valueField;
        
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2102.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lormezo.com/exchangePAMWS/")]
    public class ExportResult {
        
        private int processedCountField;
        
        private int failedCountField;
        
        private KVPOfStringString[] failedGUIDsField;
        
        private string noteField;
        
        public int ProcessedCount {
            get {
                return this.processedCountField;
            }
            set {
                this.processedCountField = value;
            }
        }
        
        public int FailedCount {
            get {
                return this.failedCountField;
            }
            set {
                this.failedCountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public KVPOfStringString[] FailedGUIDs {
            get {
                return this.failedGUIDsField;
            }
            set {
                this.failedGUIDsField = value;
            }
        }
        
        public string Note {
            get {
                return this.noteField;
            }
            set {
                this.noteField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2102.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lormezo.com/exchangePAMWS/")]
    public class ItemLocks {
        
        private string itemGUIDField;
        
        private int[] lockResultMailboxField;
        
        public string ItemGUID {
            get {
                return this.itemGUIDField;
            }
            set {
                this.itemGUIDField = value;
            }
        }
        
        public int[] LockResultMailbox {
            get {
                return this.lockResultMailboxField;
            }
            set {
                this.lockResultMailboxField = value;
            }
        }
    }
}
