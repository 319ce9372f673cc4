// A stand-in for the Xceed.Compression API used by this program (001's Backup folder), written from the program's
// calls: the compression method of new zip entries. The values are the method numbers of the zip format.
namespace Xceed.Compression {
   public enum CompressionMethod {
      Stored = 0,
      Deflated = 8
   }
}
