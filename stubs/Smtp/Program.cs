// A stand-in for an SMTP server, used because none can be had on this machine. It listens on 127.0.0.1 and speaks
// the part of SMTP (RFC 5321) that System.Net.Mail.SmtpClient uses: EHLO/HELO, AUTH LOGIN and AUTH PLAIN (RFC 4954;
// any user and password are accepted), MAIL FROM, RCPT TO, DATA, RSET, NOOP and QUIT. STARTTLS is not offered, so
// the program must send without SSL. Each message received is stored as it came (after dot-unstuffing) as a .eml
// file in the data folder, preceded by X-Sender / X-Receiver lines that keep the envelope (as a pickup folder does).
//   dotnet run --project stubs/Smtp -- [--port N (2525)] [--data DIR (smtp-data)]
// It prints a "listening" line when ready.
using System.Net;
using System.Net.Sockets;
using System.Text;

static class Program {
   static int Port = 2525;
   static string DataDir = "smtp-data";
   static int Count;

   static void Main(string[] args) {
      for (int i = 0; i + 1 < args.Length; i += 2) {
         switch (args[i]) {
            case "--port": Port = int.Parse(args[i + 1]); break;
            case "--data": DataDir = args[i + 1]; break;
            default: throw new ArgumentException($"unknown option '{args[i]}'");
         }
      }
      DataDir = Path.GetFullPath(DataDir);
      Directory.CreateDirectory(DataDir);
      var listener = new TcpListener(IPAddress.Loopback, Port);
      listener.Start();
      Console.WriteLine($"SMTP stand-in listening on 127.0.0.1:{Port} (data: {DataDir})");
      while (true) {
         var client = listener.AcceptTcpClient();
         new Thread(() => {
            try { Serve(client.GetStream()); }
            catch (IOException) { }
            catch (Exception e) { Console.WriteLine("session ended by an error: " + e); }
            finally { client.Close(); }
         }) { IsBackground = true }.Start();
      }
   }

   /// <summary>One SMTP session: commands line by line until QUIT or the client closes the connection.</summary>
   static void Serve(Stream stream) {
      var input = new BufferedStream(stream);
      void Reply(string text) {
         byte[] b = Encoding.Latin1.GetBytes(text + "\r\n");
         stream.Write(b, 0, b.Length);
      }
      string from = null;
      var to = new List<string>();
      Reply("220 127.0.0.1 SMTP stand-in ready");
      string line;
      while ((line = ReadLine(input)) != null) {
         int sp = line.IndexOf(' ');
         string verb = (sp < 0 ? line : line[..sp]).ToUpperInvariant();
         string rest = sp < 0 ? "" : line[(sp + 1)..].Trim();
         switch (verb) {
            case "EHLO":
               Reply("250-127.0.0.1 Hello " + rest);
               Reply("250 AUTH LOGIN PLAIN");
               break;
            case "HELO":
               Reply("250 127.0.0.1 Hello " + rest);
               break;
            case "AUTH":
               if (!Authenticate(rest, input, Reply)) return;
               break;
            case "MAIL":
               if (!rest.StartsWith("FROM:", StringComparison.OrdinalIgnoreCase)) { Reply("501 Syntax: MAIL FROM:<address>"); break; }
               from = Address(rest[5..]);
               to.Clear();
               Reply("250 OK");
               break;
            case "RCPT":
               if (from == null) { Reply("503 MAIL first"); break; }
               if (!rest.StartsWith("TO:", StringComparison.OrdinalIgnoreCase)) { Reply("501 Syntax: RCPT TO:<address>"); break; }
               to.Add(Address(rest[3..]));
               Reply("250 OK");
               break;
            case "DATA":
               if (to.Count == 0) { Reply("503 RCPT first"); break; }
               Reply("354 End data with <CR><LF>.<CR><LF>");
               byte[] message = ReadData(input);
               if (message == null) return;
               Store(from, to, message);
               from = null;
               to.Clear();
               Reply("250 OK message stored");
               break;
            case "RSET":
               from = null;
               to.Clear();
               Reply("250 OK");
               break;
            case "NOOP":
               Reply("250 OK");
               break;
            case "QUIT":
               Reply("221 Bye");
               return;
            default:
               Reply("502 Command not implemented");
               break;
         }
      }
   }

   /// <summary>AUTH LOGIN or AUTH PLAIN, the credentials given at once or after a 334 challenge; any are accepted.
   /// Returns false when the client closed the connection.</summary>
   static bool Authenticate(string rest, Stream input, Action<string> reply) {
      string[] parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
      string mechanism = parts.Length > 0 ? parts[0].ToUpperInvariant() : "";
      string initial = parts.Length > 1 ? parts[1] : null;
      if (mechanism == "PLAIN") {
         if (initial == null) {
            reply("334 ");
            if ((initial = ReadLine(input)) == null) return false;
         }
      } else if (mechanism == "LOGIN") {
         if (initial == null) {
            reply("334 " + Convert.ToBase64String(Encoding.ASCII.GetBytes("Username:")));
            if (ReadLine(input) == null) return false;
         }
         reply("334 " + Convert.ToBase64String(Encoding.ASCII.GetBytes("Password:")));
         if ((initial = ReadLine(input)) == null) return false;
      } else {
         reply("504 Unrecognized authentication type");
         return true;
      }
      if (initial == "*") reply("501 Authentication cancelled");
      else reply("235 Authentication successful");
      return true;
   }

   /// <summary>The address between the angle brackets of a MAIL FROM / RCPT TO argument (parameters after it dropped).</summary>
   static string Address(string arg) {
      arg = arg.Trim();
      int lt = arg.IndexOf('<'), gt = arg.IndexOf('>');
      if (lt >= 0 && gt > lt) return arg[(lt + 1)..gt];
      int sp = arg.IndexOf(' ');
      return sp < 0 ? arg : arg[..sp];
   }

   /// <summary>A command line (up to CRLF, or LF) as Latin-1 text; null at the end of the stream.</summary>
   static string ReadLine(Stream input) {
      byte[] line = ReadRawLine(input);
      if (line == null) return null;
      int n = line.Length;
      while (n > 0 && (line[n - 1] == '\n' || line[n - 1] == '\r')) n--;
      return Encoding.Latin1.GetString(line, 0, n);
   }

   /// <summary>A line with its line end as bytes; null at the end of the stream.</summary>
   static byte[] ReadRawLine(Stream input) {
      var line = new MemoryStream();
      int b;
      while ((b = input.ReadByte()) >= 0) {
         line.WriteByte((byte)b);
         if (b == '\n') return line.ToArray();
      }
      return line.Length == 0 ? null : line.ToArray();
   }

   /// <summary>The message after DATA, up to the line holding a single dot, with leading dots unstuffed; null when
   /// the client closed the connection first.</summary>
   static byte[] ReadData(Stream input) {
      var message = new MemoryStream();
      byte[] line;
      while ((line = ReadRawLine(input)) != null) {
         int n = line.Length;
         while (n > 0 && (line[n - 1] == '\n' || line[n - 1] == '\r')) n--;
         if (n == 1 && line[0] == '.') return message.ToArray();
         int start = line.Length > 0 && line[0] == '.' ? 1 : 0;
         message.Write(line, start, line.Length - start);
      }
      return null;
   }

   /// <summary>Writes the message to a new .eml file in the data folder (under a temporary name first, so that a
   /// reader never sees half a message).</summary>
   static void Store(string from, List<string> to, byte[] message) {
      var head = new StringBuilder();
      head.Append("X-Sender: ").Append(from).Append("\r\n");
      foreach (string r in to) head.Append("X-Receiver: ").Append(r).Append("\r\n");
      string name = $"{DateTime.Now:yyyyMMdd-HHmmss-fff}-{Interlocked.Increment(ref Count)}.eml";
      string path = Path.Combine(DataDir, name);
      using (var file = File.Create(path + ".tmp")) {
         byte[] h = Encoding.Latin1.GetBytes(head.ToString());
         file.Write(h, 0, h.Length);
         file.Write(message, 0, message.Length);
      }
      File.Move(path + ".tmp", path);
      Console.WriteLine($"stored {path} (from {from} to {string.Join(", ", to)})");
   }
}
