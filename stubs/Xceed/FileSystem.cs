// A stand-in for the Xceed.FileSystem API used by this program (001's Backup folder), written from the program's
// calls: a disk file that can be created, and folders (a disk folder or a zip archive) whose files are copied from
// one to the other with CopyFilesTo(..., recursive, replaceExisting, filter).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xceed.Zip;

namespace Xceed.FileSystem {
   /// <summary>A file on disk, named by its path.</summary>
   public class DiskFile {
      public DiskFile(string path) { FullName = path; }
      internal string FullName { get; }
      public bool Exists => File.Exists(FullName);
      /// <summary>Creates the file empty (an empty file is an empty zip archive to ZipArchive).</summary>
      public void Create() {
         string dir = Path.GetDirectoryName(Path.GetFullPath(FullName));
         if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
         using (File.Create(FullName)) { }
      }
   }

   /// <summary>A file seen by a copy: its path inside the folder ('/'-separated) and a way to read it.</summary>
   internal sealed class FolderItem {
      public string RelativePath;
      public long Length;
      public DateTime LastWriteTime;
      public Func<Stream> Open;
   }

   /// <summary>Reports bytes copied; raises the ZipEvents progress event when the caller gave one.</summary>
   internal sealed class CopyProgress {
      readonly ZipEvents events; readonly object sender, userData;
      readonly int itemsTotal; readonly long bytesTotal;
      long bytesDone; int itemsDone; string current = "";
      public CopyProgress(ZipEvents events, object sender, object userData, IList<FolderItem> items) {
         this.events = events; this.sender = sender; this.userData = userData; itemsTotal = items.Count;
         foreach (FolderItem i in items) bytesTotal += i.Length;
      }
      public void StartItem(string name) { current = name; Raise(); }
      int lastPercent = -1;
      public void Bytes(int n) {   // raised when the whole percentage moves, not for every block
         bytesDone += n;
         int percent = bytesTotal > 0 ? (int)(bytesDone * 100 / bytesTotal) : 100;
         if (percent != lastPercent) { lastPercent = percent; Raise(); }
      }
      public void EndItem() { itemsDone++; Raise(); }
      void Raise() {
         events?.RaiseProgress(sender, new ZipProgressEventArgs(userData, current, itemsDone, itemsTotal, bytesDone, bytesTotal));
      }
   }

   /// <summary>A folder of files: a folder on disk or a zip archive.</summary>
   public abstract class AbstractFolder {
      public void CopyFilesTo(AbstractFolder destination, bool recursive, bool replaceExistingFiles, string filter) {
         CopyFilesTo(null, null, destination, recursive, replaceExistingFiles, filter);
      }

      /// <summary>Copies the files of this folder matching <paramref name="filter"/> (a file-name pattern with * and ?;
      /// "*.*" is every file) into <paramref name="destination"/>, raising the progress event of <paramref name="events"/>
      /// with <paramref name="userData"/>. Files already in the destination are kept unless <paramref name="replaceExistingFiles"/>.</summary>
      public void CopyFilesTo(ZipEvents events, object userData, AbstractFolder destination, bool recursive, bool replaceExistingFiles, string filter) {
         if (destination == null) throw new ArgumentNullException(nameof(destination));
         Regex match = FilterToRegex(filter);
         var items = new List<FolderItem>();
         foreach (FolderItem item in ListFiles(recursive))
            if (match.IsMatch(item.RelativePath.Substring(item.RelativePath.LastIndexOf('/') + 1))) items.Add(item);
         destination.ReceiveFiles(items, replaceExistingFiles, new CopyProgress(events, this, userData, items));
      }

      internal abstract IEnumerable<FolderItem> ListFiles(bool recursive);
      internal abstract void ReceiveFiles(IList<FolderItem> items, bool replaceExistingFiles, CopyProgress progress);

      static Regex FilterToRegex(string filter) {
         if (string.IsNullOrEmpty(filter) || filter == "*" || filter == "*.*") return new Regex("^");
         string pattern = "^" + Regex.Escape(filter).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
         return new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
      }

      internal static void Copy(Stream from, Stream to, CopyProgress progress) {
         var buffer = new byte[81920];
         int n;
         while ((n = from.Read(buffer, 0, buffer.Length)) > 0) { to.Write(buffer, 0, n); progress.Bytes(n); }
      }
   }

   /// <summary>A folder on disk, named by its path.</summary>
   public class DiskFolder : AbstractFolder {
      readonly string path;
      public DiskFolder(string path) { this.path = path; }

      internal override IEnumerable<FolderItem> ListFiles(bool recursive) {
         string root = Path.GetFullPath(path);
         if (!Directory.Exists(root)) throw new DirectoryNotFoundException("The folder '" + path + "' does not exist.");
         var files = Directory.GetFiles(root, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
         Array.Sort(files, StringComparer.Ordinal);
         foreach (string file in files) {
            var info = new FileInfo(file);
            string relative = file.Substring(root.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            yield return new FolderItem {
               RelativePath = relative.Replace(Path.DirectorySeparatorChar, '/'),
               Length = info.Length, LastWriteTime = info.LastWriteTime,
               Open = () => new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read)
            };
         }
      }

      internal override void ReceiveFiles(IList<FolderItem> items, bool replaceExistingFiles, CopyProgress progress) {
         string root = Path.GetFullPath(path);
         Directory.CreateDirectory(root);
         string rootWithSep = root.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
         foreach (FolderItem item in items) {
            string target = Path.GetFullPath(Path.Combine(root, item.RelativePath.Replace('/', Path.DirectorySeparatorChar)));
            if (!target.StartsWith(rootWithSep, StringComparison.Ordinal))
               throw new IOException("The entry '" + item.RelativePath + "' points outside the destination folder.");
            if (File.Exists(target) && !replaceExistingFiles) continue;
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            progress.StartItem(item.RelativePath);
            string temp = target + ".part";
            try {
               using (Stream from = item.Open())
               using (var to = new FileStream(temp, FileMode.Create, FileAccess.Write))
                  Copy(from, to, progress);
               if (File.Exists(target)) File.Delete(target);
               File.Move(temp, target);
            } finally {
               if (File.Exists(temp)) File.Delete(temp);
            }
            File.SetLastWriteTime(target, item.LastWriteTime);
            progress.EndItem();
         }
      }
   }
}
