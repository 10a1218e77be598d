/*
 * Shows a small non-modal busy notice with a caption, a line of text, an image and a wait cursor,
 * centered over GlobalStuff.ActiveExplorer, and exposes values read from the executing assembly's
 * attributes. The constructor displays and paints the form at once, so a caller constructs it,
 * runs its work, then calls Done to restore the cursor and close it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using Nornenia.UI;

namespace TelveZa.Forms
{
    internal partial class frmInfo : PamFormEx
	{
    public frmInfo(string cap_txt, string sub_txt, Image  img, Icon ico)
		{
			InitializeComponent();
			// Runs after InitializeComponent so Width and Height hold the designed size; with
			// integer division, an explorer at Left 100 and Width 800 and a form 400 wide give 100
			// + 400 - 200 = 300, and Top follows the same way from the heights.
			this.Left = GlobalStuff.ActiveExplorer.Left + GlobalStuff.ActiveExplorer.Width / 2 - this.Width / 2;
			this.Top = GlobalStuff.ActiveExplorer.Top + GlobalStuff.ActiveExplorer.Height / 2 - this.Height / 2;
    
			this.Icon = ico;
			Logging.DebugMessage("Entered", Logging.MsgTypes.msgDebug, "frmInfo.Init " + cap_txt + " " + sub_txt);
			this.pictureBox.Image = img;
			Cursor.Current = Cursors.WaitCursor;
			this.lblCaption.Text = cap_txt;
			this.lblText.Text = sub_txt;
			// Show opens the form without blocking and Refresh repaints it immediately, so the
			// texts are drawn before the caller continues its work on the same thread.
			Show();
      Refresh();
		}


    #region Assemblyattribut-Zugriffe
    public string AssemblyTitle
    {
      get
      {
        // Falls back to the assembly file name without extension, taken from CodeBase, both when
        // the attribute is missing and when its title is empty; a code base ending in App.dll
        // gives App.
        Object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute),false);

        if (attributes.Length > 0)
        {
          AssemblyTitleAttribute tTitleAttribut = (AssemblyTitleAttribute)attributes[0];
          if (tTitleAttribut.Title != "")
            return tTitleAttribut.Title;
          else
            return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
        }
        else
        {
          return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
        }
      }
    }

    public string AssemblyVersion
    {
      get{return Assembly.GetExecutingAssembly().GetName().Version.ToString();}
    }

    public string AssemblyDescription
    {
      get
      {
        Object[] tAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes (typeof(AssemblyDescriptionAttribute),false);

        if (tAttributes.Length == 0)
        {
          return "";
        }
        return ((AssemblyDescriptionAttribute)tAttributes[0]).Description;
      }
    }

    public string AssemblyProduct
    {
      get
      {
        Object[] tAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes (typeof(AssemblyProductAttribute),false);
        if(tAttributes.Length == 0) 
        {
          return "";
        }
        return ((AssemblyProductAttribute)tAttributes[0]).Product;
      }
    }

    public string AssemblyCopyright
    {
      get
      {
        Object[] tAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes (typeof(AssemblyCopyrightAttribute),false);
        if(tAttributes.Length == 0) 
        {
          return "";
        }
        return ((AssemblyCopyrightAttribute)tAttributes[0]).Copyright;
      }
    }

    public string AssemblyCompany
    {
      get
      {
        Object[] tAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes (typeof(AssemblyCompanyAttribute),false);
        if(tAttributes.Length == 0) 
        {
          return "";
        }
        return ((AssemblyCompanyAttribute)tAttributes[0]).Company;
      }       
    }

    #endregion 

    private void frmInfo_Load(object sender, EventArgs e)
    {
			this.Text = InternTxt.InternationalizeValue("751");
    }

    public void Done()
    {
      // Pairs with the constructor: resets the wait cursor it set, then closes the form.
      Logging.DebugMessage("Entered", Logging.MsgTypes.msgDebug, "frmInfo.Done");
      Cursor.Current = Cursors.Default;
      this.Close();
    }
  
  }
}
