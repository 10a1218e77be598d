using System;
using System.Linq;
using System.IO; // StreamReader, StreamWriter


namespace TelveZa
{
    /// <summary>
    /// A delimited text file used as a lookup table, with one record per line. Search keeps the
    /// reader open between calls, so Done must be called to release the file.
    /// </summary>
    class CRefTable 
    {
        private string ref_fname;
        private string[] delimiters;
        private int column_cnt;
        private string column_names;
        private FileStream stream;
        private StreamReader sr;
        private StreamWriter sw;
        private int last_search_pos;
        private string last_search_str;
        private string last_line_str;
        private int last_line_num;

        public CRefTable()
        {
            
        }

        /// <summary>
        /// Initialize this instance of 
        /// 'Lookup' table object.
        /// </summary>
        /// <param name="sFname">
        /// File name of 'Lookup' table including path.
        /// Each line in the file contains one record (i.e.
        /// one row of data).
        /// </param>
        /// <param name="sDelimiter">
        /// One or more delimiters which are used for
        /// parsing the row of data in the file.
        /// </param>
        /// <param name="sColumnNames">
        /// A comma separated list of column names to used
        /// to access values from the table.
        /// </param>
        public void Init(string sFname, string sDelimiter, string sColumnNames)
        {
            try
            {
                ref_fname = sFname;
                delimiters = new string[1] { sDelimiter };
                // Column names are split with the row delimiter rather than commas, as the Init
                // comments claim. Empty entries are removed, so doubled delimiters never count as
                // columns.
                column_cnt = sColumnNames.Split(delimiters, StringSplitOptions.RemoveEmptyEntries).Length;
                column_names = sColumnNames;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error initializing -> Error = " + ex.Message, Logging.MsgTypes.msgError, "CRefTable.Init");
            }
        } // Init



        /// <summary>
        /// Done using the instance of
        /// 'Lookup' table object.
        /// </summary>
        public void Done()
        {
            Logging.DebugMessage("Entered", Logging.MsgTypes.msgWarning, "CRefTable.Done");
            if (sr != null) { sr.Close(); sr = null; }
            if (sw != null) { sw.Close(); sw = null; }
            if (stream != null) { stream.Close(); stream = null; }
        } // Done

        /// <summary>
        /// Search for the first appearance of
        /// the pair 'sColumnName' and 'sValue'
        /// in the 'Lookup' table.
        /// </summary>
        /// <param name="sColumnName">
        /// The column name. For example - 'FolderName'.
        /// </param>
        /// <param name="sValue">
        /// The numeric folder ID value (the pretty long value) that
        /// will be looked for. For example - '8C8B3CDE9B1BB54B9C76C7CAF9F62DF201000094'.
        /// </param>
        /// <returns>
        /// Error code.
        /// </returns>
        public int FindFirst(string sColumnName, string sValue)
        {
            Logging.DebugMessage("Entered! ColumnName = " + sColumnName + ", Value = " + sValue, Logging.MsgTypes.msgDebug, "CRefTable.FindFirst");
            int iColumnPos = ColumnNameExists(sColumnName);
            // ColumnNameExists is 1-based and returns 0 when the name is not found.
            if (iColumnPos == 0)
            {
                Logging.DebugMessage("Invalid column name!", Logging.MsgTypes.msgWarning, "CRefTable.FindFirst");
                return -2;
            }
            int iRetVal = Search(iColumnPos, sValue, true);
            Logging.DebugMessage("Result = " + iRetVal, Logging.MsgTypes.msgDebug, "CRefTable.FindFirst");
            return iRetVal;
        } // FindFirst

        /// <summary>
        /// Finds the position of a column name.
        /// This function is called by the 'FindFirst' function.
        /// </summary>
        /// <param name="sColumnName">
        /// The name of the current column.
        /// </param>
        /// <returns>
        /// The current column number. A zero value, indicates a failure
        /// (meaning a non existing column name).
        /// </returns>
        public int ColumnNameExists(string sColumnName)
        {
            string[] names = column_names.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
            int retVal = 0;
            int cnt = names.Length;
            for (int i = 0; i < cnt; i++)
            {
                if (names[i] == sColumnName)
                {
                    retVal = i + 1;
                    break;
                }
            }
            // Check if column name was found
            if (retVal == 0)
            {
                Logging.DebugMessage("Column name does NOT exist!", Logging.MsgTypes.msgDebug, "CRefTable.ColumnNameExists");
                
            }
            return retVal;
        } // ColumnNameExists

        /// <summary>
        /// Returns 0 on a match and leaves the reader just after the matched line. Returns -1 when
        /// nothing matches or on error. Any row whose field count differs from column_cnt aborts
        /// the whole search. Matching is case-insensitive and uses the current culture's ToLower.
        /// </summary>
        private int Search(int search_pos, string search_str, bool new_search)
        {
            try
            {
                // Check if a new search needed to be performed
                if (last_search_pos != search_pos || last_search_str != search_str || sr == null || new_search)
                {
                    // New search should be performed
                    if (sr != null) sr.Close();
                    // OpenOrCreate creates an empty table file if none exists, so searching a
                    // missing file returns "not found" rather than an error.
                    stream = File.Open(ref_fname, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                    sr = new StreamReader(stream);
                    last_line_num = 0;
                }
                // Storing these values lets a later call with new_search false carry on from where
                // the last match stopped.
                last_search_pos = search_pos; last_search_str = search_str; // Copy current search values

                while (!sr.EndOfStream)
                {
                    string dat_line = sr.ReadLine();
                    last_line_num++;
                    string[] vals = dat_line.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                    int cnt = vals.Length;
                    if (cnt != column_cnt)
                    {
                        Logging.DebugMessage("ERROR in searching! Err", 
                                            Logging.MsgTypes.msgError, "CRefTable.Search");
                        if (sr != null) {sr.Close(); sr.Dispose();}
                        last_line_str = "";
                        last_line_num = -1;
                        last_search_str = "";
                        last_search_pos = -1;
                        return -1;
                    }
                    if (search_str.ToLower() == vals[search_pos - 1].ToLower())
                    {
                        // Found			
                        last_line_str = dat_line;
                        Logging.DebugMessage("Executed successfully - Found! Line number = " + last_line_num, Logging.MsgTypes.msgDebug, "CRefTable.Search");
                        return 0;
                    }
                } // while
                
                // Not found
                last_line_str = "";
                // last_line_num of -1 is what makes DeleteCurrentItem refuse to delete after a
                // failed search.
                last_line_num = -1;
                sr.Close();sr = null;
                Logging.DebugMessage("Executed successfully - Nothing found!", Logging.MsgTypes.msgDebug, "CRefTable.Search");
                return -1;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("ERROR in searching! Err = " + Logging.FormatError(ex), 
                                    Logging.MsgTypes.msgError, "CRefTable.Search");
                if (sr != null) {sr.Close();sr = null;}
                last_line_str = "";
                last_line_num = -1;
                last_search_str = "";
                last_search_pos = -1;
                return -1;
            }
        } // Search                


        /// <summary>
        /// Return a column value.
        /// </summary>
        /// <param name="sColumnName">
        /// The column name to return the 
        /// corresponding value of.
        /// </param>
        /// <returns>
        /// The corresponding column value in the current found row.
        /// 'FindFirst' function must be called before this function.
        /// An empty value (""), indicates a failure.
        /// </returns>
        public string GetColumnValue(string sColumnName)
        {
            // Find the corresponding column position
            int iColumnPos = ColumnNameExists(sColumnName);
            if (iColumnPos == 0)
            {
                Logging.DebugMessage("Invalid column name!", Logging.MsgTypes.msgWarning, "CRefTable.GetColumnValue");
                return string.Empty;
            }
            // Get column value
            string[] value = (last_line_str ?? string.Empty).Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
            if (value.Length < iColumnPos) return string.Empty;
            return value[iColumnPos - 1];

        } // GetColumnValue

        /// <summary>
        /// Control the delimiter funcionality
        /// </summary>
        public string Delimiter
        {
            get
            {
                return delimiters[0];
            }
            set
            {
                // This changes the shared array that both row parsing and column-name parsing use,
                // but column_cnt is not recomputed.
                delimiters[0] = value;
            }
        } // Delimiter

        /// <summary>
        /// Delete the current row which was found using the 'FindFirst' function.
        /// </summary>
        public void DeleteCurrentItem() 
        {
            if (last_search_pos != -1 && last_line_num > 0)
            {
                DeleteLineFromFile(last_line_num);
            }
            else
            {
                Logging.DebugMessage("Nothing to delete! (Probably no search was performed, or nothing was found)", Logging.MsgTypes.msgDebug, "CRefTable.DeleteCurrentItem");
            }
        } // DeleteCurrentItem

        /// <summary>
        /// This function is called by the 'DeleteCurrentItem' function.
        /// </summary>
        public void DeleteLineFromFile(int l_num) 
        {
            FileStream tmpFStream = null;
            try
            {
                
                string tmp_fname = ref_fname + "_tmp";
                
                if (sw != null) sw.Close();
                if (sr != null) sr.Close();

                // Create a temporary file
                if (File.Exists(tmp_fname)) File.Delete(tmp_fname);
                File.Move(ref_fname, tmp_fname);

                // Open new output data base file
                stream = File.Open(ref_fname, FileMode.CreateNew, FileAccess.Write);

                // Open tmp file
                tmpFStream = File.Open(tmp_fname, FileMode.Open, FileAccess.ReadWrite);

                // Create input and output streams
                sw = new StreamWriter(stream);
                sr = new StreamReader(tmpFStream);
                string line = "";
                // Copy lines from input file to output file.
                for (int i = 1; i < l_num; i++)
                {
                    line = sr.ReadLine();
                    sw.WriteLine(line);
                }

                // Skip the line to delete
                line = sr.ReadLine();
                // The loop tests EndOfStream before reading, so every line after the skipped one
                // is copied.
                while (!sr.EndOfStream)
                {
                    line = sr.ReadLine();
                    sw.WriteLine(line);
                }

                // Close input and output file streams.
                sr.Close(); sr = null;
                tmpFStream.Close(); tmpFStream = null;

                // Delete tmp file
                File.Delete(tmp_fname);
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Cannot delete from file -> Line number = " + l_num + ", Error = " + ex.ToString(), Logging.MsgTypes.msgError, "CRefTable.DeleteLineFromFile");
            }
            finally
            {
                if (sw != null) sw.Close(); sw = null;
                if (sr != null) sr.Close(); sr = null;
                if (stream != null) stream.Close(); stream = null;
                if (tmpFStream != null) tmpFStream.Close(); tmpFStream = null;
            }

        } // DeleteLineFromFile

        public void Insert(string sValue)
        {
            try
            {
                // A row is written only if its delimiter-split field count matches the column
                // count; a mismatch is only logged. The value itself is written unchanged,
                // including any empty fields that the split removed.
                string[] columns = sValue.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                int cnt = columns.Length;
                if (cnt != column_cnt)
                {
                    Logging.DebugMessage("Cannot insert entry -> Columns needed = " + column_cnt + ", Supplied = " + cnt + ", Text = " + sValue, Logging.MsgTypes.msgWarning, "CRefTable.Insert");
                }
                else
                {
                    stream = File.Open(ref_fname, FileMode.Append, FileAccess.Write);
                    sw = new StreamWriter(stream);
                    sw.WriteLine(sValue);
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Cannot insert entry -> Text = " + sValue + ", Error = " + ex.Message, Logging.MsgTypes.msgError, "CRefTable.Insert");
            }
            finally
            {
                if (sw != null) sw.Close(); sw = null;
                if (stream != null) stream.Close(); stream = null;
            }

        } // Insert
    }
}
