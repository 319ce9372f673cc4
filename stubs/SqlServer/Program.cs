// A stand-in for SQL Server, used because SQL Server cannot run on this machine. It is a small TDS server,
// written from the public MS-TDS protocol specification, that listens on 127.0.0.1 and hands the T-SQL the
// program sends on to SQLite (Microsoft.Data.Sqlite): one SQLite file per Initial Catalog in the data folder.
// Settings: sqlserver.ini beside this file (port, data, login = user:password), overridden on the command line:
//   dotnet run --project stubs/SqlServer -- [--config FILE] [--port N] [--data DIR] [--login user:password] [--trace]
using System.Net;
using System.Net.Sockets;
using System.Text;

static class Program {
   public static int Port = 14330;
   public static string DataDir = "sqlserver-data";
   public static readonly Dictionary<string, string> Logins = new(StringComparer.OrdinalIgnoreCase);
   public static bool Trace;

   static void Main(string[] args) {
      Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
      string config = Path.Combine(AppContext.BaseDirectory, "sqlserver.ini");
      for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--config") config = args[i + 1];
      if (File.Exists(config))
         foreach (var line in File.ReadAllLines(config)) {
            var l = line.Trim(); int eq = l.IndexOf('=');
            if (l.StartsWith(';') || l.StartsWith('#') || eq < 0) continue;
            Setting(l[..eq].Trim().ToLowerInvariant(), l[(eq + 1)..].Trim(), Path.GetDirectoryName(Path.GetFullPath(config)));
         }
      for (int i = 0; i < args.Length; i++) {
         if (args[i] == "--trace") { Trace = true; continue; }
         if (i + 1 < args.Length && args[i].StartsWith("--") && args[i] != "--config") Setting(args[i][2..], args[++i], Directory.GetCurrentDirectory());
         else if (args[i] == "--config") i++;
      }
      Directory.CreateDirectory(DataDir);
      var listener = new TcpListener(IPAddress.Loopback, Port);
      listener.Start();
      Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{Port} (data: {DataDir}, logins: {string.Join(", ", Logins.Keys)})");
      while (true) {
         var client = listener.AcceptTcpClient();
         client.NoDelay = true;
         new Thread(() => {
            try { new Session(client.GetStream()).Run(); }
            catch (IOException) { }
            catch (Exception e) { Console.WriteLine("session ended by an error: " + e); }
            finally { client.Close(); }
         }) { IsBackground = true }.Start();
      }
   }

   static void Setting(string key, string value, string baseDir) {
      switch (key) {
         case "port": Port = int.Parse(value); break;
         case "data": DataDir = Path.GetFullPath(value, baseDir); break;
         case "login": { int c = value.IndexOf(':'); if (c > 0) Logins[value[..c]] = value[(c + 1)..]; break; }
         case "trace": Trace = value is "1" or "true" or "on"; break;
         default: throw new ArgumentException($"unknown setting '{key}'");
      }
   }
}
