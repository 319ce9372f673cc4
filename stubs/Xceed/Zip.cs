// A stand-in for the Xceed.Zip API used by this program (001's Backup folder), written from the program's calls:
// a zip archive kept in a disk file, filled from and extracted to disk folders, with an optional password.
// Deflate itself is System.IO.Compression's DeflateStream. The container (local headers, central directory) is
// written and read here, because System.IO.Compression's ZipArchive can neither write nor read password-protected
// entries; passwords use the traditional PKWARE encryption (ZipCrypto) of the public zip specification (APPNOTE),
// which common unzip tools read. Not supported: Zip64 (archives or entries of 4 GB and more) and split archives.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using Xceed.Compression;
using Xceed.FileSystem;

namespace Xceed.Zip {
   /// <summary>Holds the licence key the program sets before zip work; any value is accepted.</summary>
   public static class Licenser {
      /// <summary>
      /// Xceed's real library checks this key and throws a licence exception when zip work runs
      /// with a missing or invalid key, but this stub never reads the value.
      /// </summary>
      public static string LicenseKey { get; set; }
   }

   /// <summary>Progress of a CopyFilesTo call. Raised at the start and end of each file and after each block of bytes.</summary>
   public class ZipProgressEventArgs : EventArgs {
      internal ZipProgressEventArgs(object userData, string currentItem, int itemsProcessed, int itemsTotal, long bytesProcessed, long bytesTotal) {
         UserData = userData; CurrentItem = currentItem; ItemsProcessed = itemsProcessed; ItemsTotal = itemsTotal;
         BytesProcessed = bytesProcessed; BytesTotal = bytesTotal;
      }
      /// <summary>The object given to CopyFilesTo (the program passes a text such as "Zipping").</summary>
      public object UserData { get; }
      /// <summary>Path inside the folder of the file being copied.</summary>
      public string CurrentItem { get; }
      public int ItemsProcessed { get; }
      public int ItemsTotal { get; }
      public long BytesProcessed { get; }
      public long BytesTotal { get; }
      public int Percent => BytesTotal > 0 ? (int)(BytesProcessed * 100 / BytesTotal) : (ItemsTotal > 0 ? ItemsProcessed * 100 / ItemsTotal : 100);
   }

   /// <summary>Events of zip work, passed to CopyFilesTo by callers that show progress.</summary>
   public class ZipEvents {
      public event EventHandler<ZipProgressEventArgs> Progress;
      internal void RaiseProgress(object sender, ZipProgressEventArgs e) { Progress?.Invoke(sender, e); }
   }

   /// <summary>A zip archive stored in a disk file. As a destination of CopyFilesTo it adds (or replaces) entries;
   /// as a source it extracts them.</summary>
   public class ZipArchive : AbstractFolder {
      readonly DiskFile file;
      public ZipArchive(DiskFile zipFile) { file = zipFile ?? throw new ArgumentNullException(nameof(zipFile)); }

      public CompressionMethod DefaultCompressionMethod { get; set; } = CompressionMethod.Deflated;
      /// <summary>Password used to encrypt entries added from now on; empty or null means no encryption.</summary>
      public string DefaultEncryptionPassword { get; set; } = "";
      /// <summary>Password used to read encrypted entries.</summary>
      public string DefaultDecryptionPassword { get; set; } = "";
      /// <summary>Allows an archive to span several disks. Archives here are always written whole, in one file.</summary>
      public bool AllowSpanning { get; set; }

      // ---- reading ----
      internal override IEnumerable<FolderItem> ListFiles(bool recursive) {
         if (!file.Exists) throw new FileNotFoundException("The zip file '" + file.FullName + "' does not exist.", file.FullName);
         foreach (ZipEntry entry in ZipFormat.ReadDirectory(file.FullName)) {
            string name = entry.Name.Replace('\\', '/');
            if (name.EndsWith("/")) continue;
            if (!recursive && name.IndexOf('/') >= 0) continue;
            ZipEntry e = entry;
            yield return new FolderItem {
               RelativePath = name, Length = entry.Size, LastWriteTime = ZipFormat.FromDos(entry.DosTime, entry.DosDate),
               Open = () => ZipFormat.OpenEntry(file.FullName, e, DefaultDecryptionPassword)
            };
         }
      }

      // ---- writing ----
      internal override void ReceiveFiles(IList<FolderItem> items, bool replaceExistingFiles, CopyProgress progress) {
         List<ZipEntry> old = file.Exists && new FileInfo(file.FullName).Length > 0 ? ZipFormat.ReadDirectory(file.FullName) : new List<ZipEntry>();
         var oldNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
         foreach (ZipEntry e in old) oldNames.Add(e.Name);
         var newNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
         var adding = new List<FolderItem>();
         foreach (FolderItem item in items)
            if ((replaceExistingFiles || !oldNames.Contains(item.RelativePath)) && newNames.Add(item.RelativePath)) adding.Add(item);

         string temp = file.FullName + ".tmp";
         var written = new List<ZipEntry>();
         try {
            using (var output = new FileStream(temp, FileMode.Create, FileAccess.ReadWrite)) {
               if (old.Count > 0)
                  using (var input = new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
                     foreach (ZipEntry e in old)
                        if (!newNames.Contains(e.Name)) written.Add(ZipFormat.CopyRaw(input, e, output));
               foreach (FolderItem item in adding) {
                  progress.StartItem(item.RelativePath);
                  written.Add(ZipFormat.WriteEntry(output, item, DefaultCompressionMethod, DefaultEncryptionPassword, progress));
                  progress.EndItem();
               }
               ZipFormat.WriteDirectory(output, written);
            }
            if (File.Exists(file.FullName)) File.Delete(file.FullName);
            File.Move(temp, file.FullName);
         } finally {
            if (File.Exists(temp)) File.Delete(temp);
         }
      }
   }

   internal sealed class ZipEntry {
      public string Name;
      public ushort Flags, Method, DosTime, DosDate;
      public uint Crc, CompressedSize, Size, LocalOffset, ExternalAttributes;
      public bool Encrypted => (Flags & 1) != 0;
   }

   /// <summary>The zip container: local headers, data, central directory (zip specification, APPNOTE.TXT).</summary>
   internal static class ZipFormat {
      const uint LocalSig = 0x04034b50, CentralSig = 0x02014b50, EndSig = 0x06054b50;
      const ushort Utf8Flag = 0x800;

      public static List<ZipEntry> ReadDirectory(string path) {
         using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read)) {
            if (fs.Length == 0) return new List<ZipEntry>();
            int tail = (int)Math.Min(fs.Length, 22 + 65535);
            var buf = new byte[tail];
            fs.Seek(-tail, SeekOrigin.End);
            ReadFully(fs, buf, tail);
            int end = -1;
            for (int i = tail - 22; i >= 0; i--) if (U32(buf, i) == EndSig) { end = i; break; }
            if (end < 0) throw new InvalidDataException("'" + path + "' is not a zip file.");
            int count = U16(buf, end + 10);
            uint dirOffset = U32(buf, end + 16);
            if (count == 0xFFFF || dirOffset == 0xFFFFFFFF) throw new NotSupportedException("Zip64 archives are not supported.");
            fs.Seek(dirOffset, SeekOrigin.Begin);
            var reader = new BinaryReader(fs);
            var list = new List<ZipEntry>(count);
            for (int i = 0; i < count; i++) {
               if (reader.ReadUInt32() != CentralSig) throw new InvalidDataException("Damaged zip directory in '" + path + "'.");
               reader.ReadUInt16(); reader.ReadUInt16();
               var e = new ZipEntry {
                  Flags = reader.ReadUInt16(), Method = reader.ReadUInt16(), DosTime = reader.ReadUInt16(), DosDate = reader.ReadUInt16(),
                  Crc = reader.ReadUInt32(), CompressedSize = reader.ReadUInt32(), Size = reader.ReadUInt32()
               };
               int nameLen = reader.ReadUInt16(), extraLen = reader.ReadUInt16(), commentLen = reader.ReadUInt16();
               reader.ReadUInt16(); reader.ReadUInt16();
               e.ExternalAttributes = reader.ReadUInt32();
               e.LocalOffset = reader.ReadUInt32();
               byte[] name = reader.ReadBytes(nameLen);
               e.Name = NameEncoding(e.Flags).GetString(name);
               reader.ReadBytes(extraLen + commentLen);
               if (e.Size == 0xFFFFFFFF || e.CompressedSize == 0xFFFFFFFF || e.LocalOffset == 0xFFFFFFFF)
                  throw new NotSupportedException("Zip64 entries are not supported ('" + e.Name + "').");
               list.Add(e);
            }
            return list;
         }
      }

      static long DataStart(Stream fs, ZipEntry e) {
         fs.Seek(e.LocalOffset, SeekOrigin.Begin);
         var h = new byte[30];
         ReadFully(fs, h, 30);
         if (U32(h, 0) != LocalSig) throw new InvalidDataException("Damaged local header for '" + e.Name + "'.");
         return e.LocalOffset + 30 + U16(h, 26) + U16(h, 28);
      }

      /// <summary>Opens the uncompressed, decrypted content of an entry; the CRC and size are checked at its end.</summary>
      public static Stream OpenEntry(string path, ZipEntry e, string password) {
         var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
         try {
            long start = DataStart(fs, e);
            Stream s = new SubStream(fs, start, e.CompressedSize);
            if (e.Encrypted) {
               if (string.IsNullOrEmpty(password)) throw new InvalidDataException("The entry '" + e.Name + "' is encrypted and no password was given.");
               var keys = new ZipCryptoKeys(password);
               var header = new byte[12];
               ReadFully(s, header, 12);
               keys.Decrypt(header, 0, 12);
               byte check = (e.Flags & 8) != 0 ? (byte)(e.DosTime >> 8) : (byte)(e.Crc >> 24);
               if (header[11] != check) throw new InvalidDataException("Wrong password for the entry '" + e.Name + "'.");
               s = new ZipCryptoStream(s, keys, false);
            }
            if (e.Method == 8) s = new DeflateStream(s, CompressionMode.Decompress);
            else if (e.Method != 0) throw new NotSupportedException("Compression method " + e.Method + " of '" + e.Name + "' is not supported.");
            return new CheckStream(s, e);
         } catch {
            fs.Dispose();
            throw;
         }
      }

      /// <summary>Copies an entry as it is (still compressed and encrypted) to a new archive being written.</summary>
      public static ZipEntry CopyRaw(Stream input, ZipEntry e, Stream output) {
         long start = DataStart(input, e);
         long length = start - e.LocalOffset + e.CompressedSize;
         if ((e.Flags & 8) != 0) {   // a data descriptor follows the data: 12 bytes, or 16 with its signature
            var sig = new byte[4];
            input.Seek(start + e.CompressedSize, SeekOrigin.Begin);
            ReadFully(input, sig, 4);
            length += U32(sig, 0) == 0x08074b50 ? 16 : 12;
         }
         var copy = new ZipEntry {
            Name = e.Name, Flags = e.Flags, Method = e.Method, DosTime = e.DosTime, DosDate = e.DosDate, Crc = e.Crc,
            CompressedSize = e.CompressedSize, Size = e.Size, ExternalAttributes = e.ExternalAttributes, LocalOffset = checked((uint)output.Position)
         };
         input.Seek(e.LocalOffset, SeekOrigin.Begin);
         var buffer = new byte[81920];
         while (length > 0) {
            int n = input.Read(buffer, 0, (int)Math.Min(buffer.Length, length));
            if (n <= 0) throw new EndOfStreamException();
            output.Write(buffer, 0, n);
            length -= n;
         }
         return copy;
      }

      public static ZipEntry WriteEntry(Stream output, FolderItem item, CompressionMethod method, string password, CopyProgress progress) {
         bool encrypt = !string.IsNullOrEmpty(password);
         var e = new ZipEntry { Name = item.RelativePath, Method = (ushort)(method == CompressionMethod.Stored || item.Length == 0 ? 0 : 8), LocalOffset = checked((uint)output.Position) };
         ToDos(item.LastWriteTime, out e.DosTime, out e.DosDate);
         byte[] name = Encoding.UTF8.GetBytes(e.Name);
         if (name.Length != e.Name.Length) e.Flags |= Utf8Flag;
         if (encrypt) {
            e.Flags |= 1;
            using (Stream s = item.Open()) e.Crc = Crc32.Of(s);   // the encryption header needs the CRC before the data
         }
         var w = new BinaryWriter(output, Encoding.UTF8, true);
         WriteLocalHeader(w, e, name);
         long dataStart = output.Position;
         var crc = new Crc32();
         uint size = 0;
         using (Stream source = item.Open()) {
            Stream target = new NonClosingStream(output);
            if (encrypt) {
               var keys = new ZipCryptoKeys(password);
               var header = new byte[12];
               new Random().NextBytes(header);
               header[11] = (byte)(e.Crc >> 24);
               keys.Encrypt(header, 0, 12);
               output.Write(header, 0, 12);
               target = new ZipCryptoStream(target, keys, true);
            }
            if (e.Method == 8) target = new DeflateStream(target, CompressionLevel.Optimal);
            var buffer = new byte[81920];
            int n;
            while ((n = source.Read(buffer, 0, buffer.Length)) > 0) {
               crc.Update(buffer, 0, n);
               size = checked(size + (uint)n);
               target.Write(buffer, 0, n);
               progress.Bytes(n);
            }
            target.Dispose();
         }
         long end = output.Position;
         if (encrypt && crc.Value != e.Crc) throw new IOException("The file '" + item.RelativePath + "' changed while it was being zipped.");
         e.Crc = crc.Value;
         e.Size = size;
         e.CompressedSize = checked((uint)(end - dataStart));
         output.Seek(e.LocalOffset, SeekOrigin.Begin);
         WriteLocalHeader(w, e, name);
         w.Flush();
         output.Seek(end, SeekOrigin.Begin);
         return e;
      }

      static void WriteLocalHeader(BinaryWriter w, ZipEntry e, byte[] name) {
         w.Write(LocalSig); w.Write((ushort)20); w.Write(e.Flags); w.Write(e.Method); w.Write(e.DosTime); w.Write(e.DosDate);
         w.Write(e.Crc); w.Write(e.CompressedSize); w.Write(e.Size); w.Write((ushort)name.Length); w.Write((ushort)0); w.Write(name);
         w.Flush();
      }

      public static void WriteDirectory(Stream output, List<ZipEntry> entries) {
         if (entries.Count >= 0xFFFF) throw new NotSupportedException("Too many entries for a zip without Zip64.");
         var w = new BinaryWriter(output, Encoding.UTF8, true);
         long start = output.Position;
         foreach (ZipEntry e in entries) {
            byte[] name = NameEncoding(e.Flags).GetBytes(e.Name);
            w.Write(CentralSig); w.Write((ushort)20); w.Write((ushort)20); w.Write(e.Flags); w.Write(e.Method); w.Write(e.DosTime); w.Write(e.DosDate);
            w.Write(e.Crc); w.Write(e.CompressedSize); w.Write(e.Size); w.Write((ushort)name.Length); w.Write((ushort)0); w.Write((ushort)0);
            w.Write((ushort)0); w.Write((ushort)0); w.Write(e.ExternalAttributes); w.Write(e.LocalOffset); w.Write(name);
         }
         long end = output.Position;
         w.Write(EndSig); w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)entries.Count); w.Write((ushort)entries.Count);
         w.Write(checked((uint)(end - start))); w.Write(checked((uint)start)); w.Write((ushort)0);
         w.Flush();
      }

      static Encoding NameEncoding(ushort flags) {
         if ((flags & Utf8Flag) != 0) return Encoding.UTF8;
         try { return Encoding.GetEncoding(437); } catch { return Encoding.GetEncoding("iso-8859-1"); }
      }

      public static DateTime FromDos(ushort time, ushort date) {
         try {
            return new DateTime(1980 + (date >> 9), Math.Max(1, (date >> 5) & 15), Math.Max(1, date & 31), time >> 11, (time >> 5) & 63, Math.Min(59, (time & 31) * 2));
         } catch (ArgumentOutOfRangeException) {
            return new DateTime(1980, 1, 1);
         }
      }

      static void ToDos(DateTime t, out ushort time, out ushort date) {
         if (t.Year < 1980) t = new DateTime(1980, 1, 1);
         date = (ushort)(((t.Year - 1980) << 9) | (t.Month << 5) | t.Day);
         time = (ushort)((t.Hour << 11) | (t.Minute << 5) | (t.Second / 2));
      }

      static void ReadFully(Stream s, byte[] buf, int count) {
         int done = 0;
         while (done < count) {
            int n = s.Read(buf, done, count - done);
            if (n <= 0) throw new EndOfStreamException();
            done += n;
         }
      }
      static ushort U16(byte[] b, int i) => (ushort)(b[i] | b[i + 1] << 8);
      static uint U32(byte[] b, int i) => (uint)(b[i] | b[i + 1] << 8 | b[i + 2] << 16 | b[i + 3] << 24);
   }

   internal sealed class Crc32 {
      static readonly uint[] Table = MakeTable();
      uint crc = 0xFFFFFFFF;
      static uint[] MakeTable() {
         var t = new uint[256];
         for (uint i = 0; i < 256; i++) {
            uint c = i;
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            t[i] = c;
         }
         return t;
      }
      public static uint Step(uint c, byte b) => Table[(c ^ b) & 0xFF] ^ (c >> 8);
      public void Update(byte[] buf, int offset, int count) { for (int i = 0; i < count; i++) crc = Step(crc, buf[offset + i]); }
      public uint Value => ~crc;
      public static uint Of(Stream s) {
         var c = new Crc32();
         var buffer = new byte[81920];
         int n;
         while ((n = s.Read(buffer, 0, buffer.Length)) > 0) c.Update(buffer, 0, n);
         return c.Value;
      }
   }

   /// <summary>The three keys of traditional PKWARE encryption (APPNOTE 6.1).</summary>
   internal sealed class ZipCryptoKeys {
      uint k0 = 0x12345678, k1 = 0x23456789, k2 = 0x34567890;
      public ZipCryptoKeys(string password) { foreach (byte b in Encoding.UTF8.GetBytes(password)) Update(b); }
      void Update(byte b) {
         k0 = Crc32.Step(k0, b);
         k1 = (k1 + (k0 & 0xFF)) * 134775813 + 1;
         k2 = Crc32.Step(k2, (byte)(k1 >> 24));
      }
      byte Mask() { uint t = (k2 | 2) & 0xFFFF; return (byte)((t * (t ^ 1)) >> 8); }
      public void Encrypt(byte[] buf, int offset, int count) {
         for (int i = offset; i < offset + count; i++) { byte p = buf[i]; buf[i] = (byte)(p ^ Mask()); Update(p); }
      }
      public void Decrypt(byte[] buf, int offset, int count) {
         for (int i = offset; i < offset + count; i++) { byte p = (byte)(buf[i] ^ Mask()); buf[i] = p; Update(p); }
      }
   }

   /// <summary>Encrypts what is written, or decrypts what is read, with ZipCrypto keys.</summary>
   internal sealed class ZipCryptoStream : Stream {
      readonly Stream inner; readonly ZipCryptoKeys keys; readonly bool writing;
      public ZipCryptoStream(Stream inner, ZipCryptoKeys keys, bool writing) { this.inner = inner; this.keys = keys; this.writing = writing; }
      public override int Read(byte[] buffer, int offset, int count) {
         int n = inner.Read(buffer, offset, count);
         keys.Decrypt(buffer, offset, n);
         return n;
      }
      public override void Write(byte[] buffer, int offset, int count) {
         var copy = new byte[count];
         Buffer.BlockCopy(buffer, offset, copy, 0, count);
         keys.Encrypt(copy, 0, count);
         inner.Write(copy, 0, count);
      }
      public override bool CanRead => !writing;
      public override bool CanWrite => writing;
      public override bool CanSeek => false;
      public override void Flush() { inner.Flush(); }
      public override long Length => throw new NotSupportedException();
      public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
      public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
      public override void SetLength(long value) => throw new NotSupportedException();
      protected override void Dispose(bool disposing) { if (disposing) inner.Dispose(); base.Dispose(disposing); }
   }

   /// <summary>A read-only window of another stream; disposing it disposes the stream under it.</summary>
   internal sealed class SubStream : Stream {
      readonly Stream inner; long remaining;
      public SubStream(Stream inner, long start, long length) { this.inner = inner; inner.Seek(start, SeekOrigin.Begin); remaining = length; }
      public override int Read(byte[] buffer, int offset, int count) {
         if (remaining <= 0) return 0;
         int n = inner.Read(buffer, offset, (int)Math.Min(count, remaining));
         remaining -= n;
         return n;
      }
      public override bool CanRead => true;
      public override bool CanWrite => false;
      public override bool CanSeek => false;
      public override void Flush() { }
      public override long Length => throw new NotSupportedException();
      public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
      public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
      public override void SetLength(long value) => throw new NotSupportedException();
      public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
      protected override void Dispose(bool disposing) { if (disposing) inner.Dispose(); base.Dispose(disposing); }
   }

   /// <summary>Passes writes on but leaves the stream under it open when disposed.</summary>
   internal sealed class NonClosingStream : Stream {
      readonly Stream inner;
      public NonClosingStream(Stream inner) { this.inner = inner; }
      public override void Write(byte[] buffer, int offset, int count) { inner.Write(buffer, offset, count); }
      public override bool CanRead => false;
      public override bool CanWrite => true;
      public override bool CanSeek => false;
      public override void Flush() { inner.Flush(); }
      public override long Length => throw new NotSupportedException();
      public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
      public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
      public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
      public override void SetLength(long value) => throw new NotSupportedException();
   }

   /// <summary>Reads an entry's content and, at its end, checks its size and CRC against the directory.</summary>
   internal sealed class CheckStream : Stream {
      readonly Stream inner; readonly ZipEntry entry; readonly Crc32 crc = new Crc32(); long size;
      public CheckStream(Stream inner, ZipEntry entry) { this.inner = inner; this.entry = entry; }
      public override int Read(byte[] buffer, int offset, int count) {
         int n = inner.Read(buffer, offset, count);
         crc.Update(buffer, offset, n);
         size += n;
         if (n == 0 && count > 0 && (size != entry.Size || crc.Value != entry.Crc))
            throw new InvalidDataException("The entry '" + entry.Name + "' is damaged (size or CRC does not match).");
         return n;
      }
      public override bool CanRead => true;
      public override bool CanWrite => false;
      public override bool CanSeek => false;
      public override void Flush() { }
      public override long Length => entry.Size;
      public override long Position { get => size; set => throw new NotSupportedException(); }
      public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
      public override void SetLength(long value) => throw new NotSupportedException();
      public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
      protected override void Dispose(bool disposing) { if (disposing) inner.Dispose(); base.Dispose(disposing); }
   }
}
