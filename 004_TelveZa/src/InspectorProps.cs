/*
 * Groups the per-inspector values in public fields: a message file path and its modification time,
 * document and location IDs, version, shortcut details and several state flags. The constructor
 * sets them through Class_Initialize, so strings start empty, IsReadOnly starts true and the other
 * flags start false.
 */
using System;

namespace TelveZa
{
  internal class InspectorProps
  {
    public string MSGFilePath;
    /// <summary>
    /// Class_Initialize does not set this field, so it keeps the DateTime default,
    /// DateTime.MinValue.
    /// </summary>
    public DateTime FileLastModification;
    public string DOCID;
    public int LOCATIONID;
    public int Version;
    public string ShortcutURL;
    public bool IsInPST;
    public string ShortcutENTRYID;
    public string ShortcutStoreID;
    public bool IsReadOnly;
    public bool IsFromCache;
    public string SpecialMessageForChild;
    public bool IsCloseParent;
    public bool IsSaveAsPressed;

    public InspectorProps()
    {
      this.Class_Initialize();
    }

    /// <summary>
    /// Called from the constructor, so a new instance starts with these values rather than defaults
    /// (null strings, LOCATIONID 0, IsReadOnly false).
    /// </summary>
    private void Class_Initialize()
    {
      this.MSGFilePath = "";
      this.DOCID = "";
      this.LOCATIONID = 1;
      this.Version = 0;
      this.ShortcutENTRYID = "";
      this.ShortcutStoreID = "";
      this.ShortcutURL = "";
      this.IsReadOnly = true;
      this.IsInPST = false;
      this.IsFromCache = false;
      this.SpecialMessageForChild = "";
      this.IsCloseParent = false;
      this.IsSaveAsPressed = false;
    }
  }
}
