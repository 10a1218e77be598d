using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;

namespace Nornenia.UI
{
    /// <summary>
    /// ListView whose column widths and display order can be read and restored as comma-separated
    /// text.
    /// </summary>
    public class CustomListview : ListView
    {
        private System.ComponentModel.IContainer components;

        private enum CustomProperties { DisplayIndexes, ColumnWidths }

        public CustomListview()
        {
            InitializeComponent();
        }

        public CustomListview(System.ComponentModel.IContainer container)
        {
            // Registers this control with the container so it is disposed along with it; a null
            // container throws.
            container.Add(this);
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Gets/sets the current DisplayIndexes of the Columns collection.
        /// </summary>
        [DefaultValue("")]
        public string DisplayIndexes
        {
            get { return this.GetPropertiesValue(CustomProperties.DisplayIndexes); }
            set { this.SetPropertiesValue(CustomProperties.DisplayIndexes, value); }
        }

        /// <summary>
        /// Gets/sets the current dimensions of the Columns collection.
        /// </summary>
        [DefaultValue("")]
        public string ColumnWidths
        {
            get { return GetPropertiesValue(CustomProperties.ColumnWidths); }
            set { SetPropertiesValue(CustomProperties.ColumnWidths, value); }
        }

        #endregion

        #region Methods (ColumnLayout)

        /// <summary>
        /// Retirieves the current layout as a comma-delimited string.
        /// </summary>
        /// <param name="cp">CsutomProperties enumerator</param>
        /// <returns>Layout properties as a string</returns>
        private string GetPropertiesValue(CustomProperties cp)
        {
            string colLayout = string.Empty;
            for (int i = 0; i < this.Columns.Count; i++)
            {
                if (CustomProperties.ColumnWidths.Equals(cp))
                {
                    // Values are listed by position in Columns, not by on-screen order, e.g.
                    // widths 60,120,80 give "60,120,80".
                    colLayout += Columns[i].Width.ToString();
                    colLayout += ",";
                }
                else if (CustomProperties.DisplayIndexes.Equals(cp))
                {
                    colLayout += Columns[i].DisplayIndex.ToString();
                    colLayout += ",";
                }
            }

            // Strips only the trailing separator; with no columns the result is an empty string,
            // matching the DefaultValue.
            return colLayout.TrimEnd(',');
        }

        /// <summary>
        /// Sets the Columns properties.
        /// </summary>
        /// <param name="cp">CustomProperties enumerator</param>
        /// <param name="value">Comma-delimited string of layout properties</param>
        private void SetPropertiesValue(CustomProperties cp, string value)
        {
            // A null value throws here; an empty string yields one empty entry that fails to
            // parse, so nothing changes.
            string[] columns = value.Split(',');
            int val;
            List<KeyValuePair<int, int>> displayIndexes = new List<KeyValuePair<int, int>>();
            for (int i = 0; i < Columns.Count; i++)
            {
                // Entries beyond the column count are ignored, and missing or non-numeric entries
                // leave that column as it was, so a layout saved with fewer columns still applies.
                if (i < columns.Length && int.TryParse(columns[i], out val))
                {
                    if (CustomProperties.ColumnWidths.Equals(cp))
                    {
                        Columns[i].Width = val;
                    }
                    else if (CustomProperties.DisplayIndexes.Equals(cp))
                    {
                        displayIndexes.Add(new KeyValuePair<int, int>(i, val));
                    }
                }
            }
            // Each assignment moves one column and shifts the others' display indexes, so the
            // entries are applied from the leftmost target position on: each column then stays
            // where it was put.
            foreach (KeyValuePair<int, int> entry in displayIndexes.OrderBy(e => e.Value))
            {
                Columns[entry.Key].DisplayIndex = entry.Value;
            }
        }

        #endregion

        #region Dispose/Component Code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
