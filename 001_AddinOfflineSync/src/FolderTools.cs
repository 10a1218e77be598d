/*
 * Static helpers that measure and trim folders of cached files on disk. The size functions add up
 * file lengths, skip files by extension and can walk subfolders, handling each subfolder before
 * the parent's own files. ReduceFolderSize and ReduceFolderByDateLimit both collect file entries
 * with FindAllFiles, sort them with CacheInfoDetailComparerReceived and then delete from the front
 * of the list. ReduceFolderSize stops once the total is at or below a cap, and
 * ReduceFolderByDateLimit stops at the first entry whose ReceiveDate is not before a cutoff. A
 * failure to delete one file is traced and that file is skipped. The last two helpers compare
 * timestamps to the whole second.
 */
using System;
using System.IO;
using System.Collections.Generic;
using log4net;
using log4net.Appender;

namespace AddinOfflineSync
{
    public class FolderTools
    {
        /// <summary>
        /// A missing folder is traced and gives 0. In that case, and in the recursive branch,
        /// firstCreationTime keeps its starting value of one day ahead.
        /// </summary>
        public static long GetFolderSize(string path, bool recursive, out DateTime firstCreationTime)
        {
            // Starting one day ahead means any existing file's creation time is earlier. A value
            // still in the future therefore means no file was counted.
            firstCreationTime = DateTime.Now.AddDays(1);

            if (!Directory.Exists(path))
            {
                TraceWriter.Write("FolderTools", "GetFolderSize", new DirectoryNotFoundException(path));
                return 0;
            }

            DirectoryInfo dirInfo = new DirectoryInfo(path);
            if (recursive)
            {
                return GetFolderSizeRecursive(dirInfo);
            }
            else
            {
                return GetFolderSize(dirInfo, out firstCreationTime);
            }
        }

        /// <summary>
        /// Sums the subfolders depth-first, then this folder's own files. The creation time found
        /// at each level is discarded.
        /// </summary>
        public static long GetFolderSizeRecursive(DirectoryInfo dirInfo)
        {
            DirectoryInfo[] subDirs = dirInfo.GetDirectories();
            long size = 0;
            DateTime dt = DateTime.Now;

            for (int i = 0; i < subDirs.Length; i++)
            {
				size += GetFolderSizeRecursive(subDirs[i]);
            }
			size += GetFolderSize(dirInfo, out dt);

			return size;
        }

        private static long GetFolderSize(DirectoryInfo dirInfo, out DateTime firstCreationTime)
        {
            firstCreationTime = DateTime.Now.AddDays(1);

            // current folder
            FileInfo[] files = dirInfo.GetFiles();
            long cumulativeSize = 0;

            for (int i = 0; i < files.Length; i++)
            {
                // Counts only files whose extension does not contain ".dat" in a case-sensitive
                // search. So ".dat" and ".data" are skipped while ".DAT" is counted, which differs
                // from the case-insensitive exact match in FindAllFiles.
                if (files[i].Extension.IndexOf(".dat") < 0)
                {
                    // It's a data file
                    cumulativeSize += files[i].Length;
                    // min search
                    if (files[i].CreationTime < firstCreationTime)
                    {
                        firstCreationTime = files[i].CreationTime;
                    }
                }
            }

            return cumulativeSize;
        }

		/// <summary>
		/// Appends to the caller's list without clearing it and returns the total length of the
		/// files it added. Each entry records the full path and creation time. Files whose
		/// extension is ".dat" in any case are left out.
		/// </summary>
		public static long FindAllFiles(DirectoryInfo dirInfo, bool recursive, ref List<CacheInfoDetail> list)
		{
            // folders
			DirectoryInfo[] subDirInfos = dirInfo.GetDirectories();

			long cumulativeSize = 0;

            // subfolders
            if (recursive)
            {
                for (int i = 0; i < subDirInfos.Length; i++)
                {
                    cumulativeSize += FindAllFiles(subDirInfos[i], recursive, ref list);
                }
            }
            // current folder
            FileInfo[] files = dirInfo.GetFiles();
            // enumerate all files
			for (int i = 0; i < files.Length; i++)
			{
				string ext = files[i].Extension;
				if ((string.Compare(ext, "dat", true) != 0) && (string.Compare(ext, ".dat", true) != 0))
				{
					CacheInfoDetail cacheInfo = new CacheInfoDetail(files[i].FullName, files[i].CreationTime);
					list.Add(cacheInfo);

					// cumulate
					cumulativeSize += files[i].Length;

				}
            }

			return cumulativeSize;
		}

		/// <summary>
		/// Looks only at this folder, not subfolders. Files smaller than 4096 bytes are deleted
		/// rather than listed, so the returned size and the list cover only the larger files.
		/// Entries are keyed by file name, and Add throws if the caller's list already holds that
		/// name.
		/// </summary>
		public static long FindAllFilesInFolder(DirectoryInfo dirInfo, ref SortedList<string, FileInfo> list)
        {
            long cumulativeSize = 0;
            // current folder
            FileInfo[] files = dirInfo.GetFiles();

            // Let's make sure that there is no small file.
            // This can happen when an email has many attachments, but each attachment is really small.
            // In a case like this, it creates many small files even though its overall size is large.
            // Therefore, len(files) or len(list) is large while the size of cumulativeSize is small.
            // So, we make sure that by excluding small length files.
            List<FileInfo> errList = new List<FileInfo>();

            // enumerate all files
            for (int i = 0; i < files.Length; i++)
            {
                string ext = files[i].Extension;
                if ((string.Compare(ext, "dat", true) != 0) && (string.Compare(ext, ".dat", true) != 0))
                {
                    // A file of exactly 4096 bytes is kept; one of 4095 bytes is deleted.
                    if(files[i].Length < 4096)
                    {
                        errList.Add(files[i]);
                    }
                    else
                    {
                    // add
                    list.Add(files[i].Name, files[i]);

                    // cumulate
                    cumulativeSize += files[i].Length;
                }
				}
            }

            // delete 4KB files
            if (errList != null && errList.Count > 0)
            {
                
				foreach (FileInfo fi in errList)
                {
                    try
                    {
                        TraceWriter.Write("FolderTools", "FindAllFilesInFolder",
                            string.Format("Delete error message file >> {0}", fi.FullName));
                        // A failed delete is traced and the loop moves on, so one locked file does
                        // not stop the others from being removed.
                        fi.Delete();
                    }
                    catch (Exception ex)
                    {
                        TraceWriter.Write("FolderTools", "FindAllFilesInFolder", ex);
                    }
                }
            }

            return cumulativeSize;
        }

        /// <summary>
        /// Deletes old emails iteratively to reduce the given folder size to under the given size.
        /// </summary>
        /// <param name="path">A folder to process.</param>
        /// <param name="maxSize">A maximum size.</param>
        public static bool ReduceFolderSize(string path, long maxSize, bool recursive)
        {
            // maxSize is compared with summed file lengths in bytes. A folder that does not exist
            // makes GetDirectories throw, and that is not caught here. The method returns true on
            // every path that completes.
            DirectoryInfo dirInfo = new DirectoryInfo(path);

			List<CacheInfoDetail> list = new List<CacheInfoDetail>();
			long curSize = FindAllFiles(dirInfo, recursive, ref list);

			// sort
            if (list != null && list.Count > 0)
            {
				list.Sort(new CacheInfoDetailComparerReceived());
            }
			// When the total equals maxSize, nothing is deleted.
			if (curSize > maxSize)
            {
                // delete
				if (list.Count > 0)
				{
					do
					{
						// the oldest
						FileInfo fi = new FileInfo(list[0].FullPath);
                        long fiSize = 0;
                        if (fi.Exists)
                        {
                            fiSize = fi.Length;
                            try
                            {
                                fi.Delete();
                                // The total drops only when the delete succeeds. Example: total
                                // 120, cap 100 and head file 30 give 90, and the loop ends.
                                curSize -= fiSize;
                            }
                            catch (IOException ex1)
                            {
                                TraceWriter.Write("FolderTools", "ReduceFolderSize", ex1);
                            }
                            catch (Exception ex2)
                            {
                                TraceWriter.Write("FolderTools", "ReduceFolderSize", ex2);
                            }
                            finally
                            {
                                // The head entry is removed whether or not the delete worked, so
                                // each pass shrinks the list and the loop always ends.
                                list.RemoveAt(0);
                            }
                        }
                        else
                        {
                            // A file already gone is dropped from the list without lowering the
                            // total, since its length was counted when the list was built.
                            list.RemoveAt(0);
                        }
					} while (curSize > maxSize && list.Count > 0);
				}
            }

            return true;
        }

        /// <summary>
        /// Removes old files by looking into file received time.
        /// </summary>
        public static bool ReduceFolderByDateLimit(string path, DateTime dtLimit, bool recursive)
        {
            // The loop deletes entries from the front of the sorted list while their ReceiveDate
            // is before dtLimit. An entry dated exactly at dtLimit stops the loop.
            DirectoryInfo dirInfo = new DirectoryInfo(path);

            List<CacheInfoDetail> list = new List<CacheInfoDetail>();
            long curSize = FindAllFiles(dirInfo, recursive, ref list);

            // sort
            if (list != null && list.Count > 0)
            {
                list.Sort(new CacheInfoDetailComparerReceived());
            }
            if (list.Count > 0 && list[0].ReceiveDate < dtLimit)
            // delete
            {
                DateTime dt = DateTime.Now;
                do
                {
                    // the oldest
                    dt = list[0].ReceiveDate;
                    FileInfo fi = new FileInfo(list[0].FullPath);
                    if (fi.Exists)
                    {
                        try
                        {
                            fi.Delete();
                        }
                        catch (IOException ex1)
                        {
                            TraceWriter.Write("FolderTools", "ReduceFolderByDateLimit", ex1);
                        }
                        catch (Exception ex2)
                        {
                            TraceWriter.Write("FolderTools", "ReduceFolderByDateLimit", ex2);
                        }
                        finally
                        {
                            // Removing the head entry whether or not the delete succeeded means
                            // each pass moves on, so the loop ends.
                            list.RemoveAt(0);
                        }
                    }
                    else
                    {
                        list.RemoveAt(0);
                    }

                } while (list.Count > 0 && list[0].ReceiveDate < dtLimit);
            }

            return true;
        }



        /// <summary>
        /// Returns the file's last write time in UTC, cut to whole seconds, as a DateTime whose
        /// Kind is Unspecified.
        /// </summary>
        public static DateTime GetFileInfo(string path)
        {
			FileInfo fi = new FileInfo(path);
            DateTime fiUTC = new DateTime(fi.LastWriteTimeUtc.Year, fi.LastWriteTimeUtc.Month, fi.LastWriteTimeUtc.Day, fi.LastWriteTimeUtc.Hour, fi.LastWriteTimeUtc.Minute, fi.LastWriteTimeUtc.Second);
            return fiUTC;
        }

        /// <summary>
        /// Cuts both values to whole seconds before comparing, so 10:00:00.900 and 10:00:00.100
        /// match while 10:00:00.999 and 10:00:01.000 do not. The == test compares ticks only and
        /// ignores Kind.
        /// </summary>
        public static bool IsDateSame(DateTime a, DateTime b)
        {
            // drop milliseconds.
            DateTime da = new DateTime(a.Year, a.Month, a.Day, a.Hour, a.Minute, a.Second);
            DateTime db = new DateTime(b.Year, b.Month, b.Day, b.Hour, b.Minute, b.Second);
            return da == db;
        }



    }
}
