// A stand-in for the online support web service (PAS en línea), used because the real service cannot be reached from
// here. It listens on 127.0.0.1 and speaks the XML-over-HTTP protocol of the program's client
// (002 Brl/PASOnLine/LibPASOnLineService): every answer is <Respuesta Success="S|N">, with the reason of a refusal in
// <Mensajes><Mensaje Description="..."/></Mensajes>. Under /pasonline/:
//   GET  status                    the service takes requests, unless the data folder holds unavailable.txt (its text
//                                  is the reason given)
//   POST requestsupport            a <RequestSupport> with its <AttachedFiles> (base-64): stored as requests/<ticket>/
//                                  request.xml plus each file under its own name; the answer carries Ticket="<n>"
//   POST contactinformation        a <ContactInformation UserName=...>: stored as contacts/<UserName>.xml
//   GET  notifications?user=NAME   the notifications in notifications/*.xml for that user or for every user (no
//                                  UserName): <Notification ID Type SentDateAndTime ExpirationDate UserName>text</...>
//   POST notificationreceipt       a <Receipt ID UserName Name Phone>: stored as receipts/<ID>-<UserName>.xml
//   dotnet run --project stubs/PASOnLine -- [--port N (8095)] [--data DIR (pasonline-data)]
// It prints a "listening" line when ready.
using System.Net;
using System.Text;
using System.Xml.Linq;

static class Program {
   static int Port = 8095;
   static string DataDir = "pasonline-data";
   static readonly object Lock = new object();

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
      var listener = new HttpListener();
      listener.Prefixes.Add($"http://127.0.0.1:{Port}/pasonline/");
      listener.Start();
      Console.WriteLine($"PASOnLine stand-in listening on http://127.0.0.1:{Port}/pasonline/ (data: {DataDir})");
      while (true) {
         HttpListenerContext context = listener.GetContext();
         ThreadPool.QueueUserWorkItem(_ => Serve(context));
      }
   }

   static void Serve(HttpListenerContext context) {
      XElement answer;
      int status = 200;
      try {
         string path = context.Request.Url.AbsolutePath.Substring("/pasonline/".Length).Trim('/').ToLowerInvariant();
         string method = context.Request.HttpMethod;
         lock (Lock) {
            answer = (method, path) switch {
               ("GET", "status") => Status(),
               ("POST", "requestsupport") => RequestSupport(Body(context)),
               ("POST", "contactinformation") => ContactInformation(Body(context)),
               ("GET", "notifications") => Notifications(context.Request.QueryString["user"] ?? ""),
               ("POST", "notificationreceipt") => Receipt(Body(context)),
               _ => null
            };
         }
         if (answer == null) {
            status = 404;
            answer = Refusal($"No existe el servicio {method} {path}.");
         }
         Console.WriteLine($"{method} {path} -> {answer.Attribute("Success").Value}");
      } catch (Exception ex) {
         status = 400;
         answer = Refusal(ex.Message);
      }
      byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString(SaveOptions.DisableFormatting));
      context.Response.StatusCode = status;
      context.Response.ContentType = "text/xml; charset=utf-8";
      context.Response.ContentLength64 = bytes.Length;
      context.Response.OutputStream.Write(bytes, 0, bytes.Length);
      context.Response.Close();
   }

   static XElement Body(HttpListenerContext context) {
      using var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8);
      return XElement.Parse(reader.ReadToEnd());
   }

   static XElement Accepted(params object[] content) => new XElement("Respuesta", new XAttribute("Success", "S"), content);

   static XElement Refusal(string reason) =>
      new XElement("Respuesta", new XAttribute("Success", "N"), new XElement("Mensajes", new XElement("Mensaje", new XAttribute("Description", reason))));

   static XElement Status() {
      string closed = Path.Combine(DataDir, "unavailable.txt");
      return File.Exists(closed) ? Refusal(File.ReadAllText(closed).Trim()) : Accepted();
   }

   static XElement RequestSupport(XElement request) {
      string requests = Directory.CreateDirectory(Path.Combine(DataDir, "requests")).FullName;
      int ticket = Directory.GetDirectories(requests).Length + 1;
      string folder = Directory.CreateDirectory(Path.Combine(requests, ticket.ToString())).FullName;
      foreach (XElement file in request.Descendants("AttachedFile")) {
         File.WriteAllBytes(Path.Combine(folder, SafeName((string)file.Attribute("Nombre"), "adjunto")), Convert.FromBase64String(file.Value));
      }
      request.SetAttributeValue("Ticket", ticket);
      request.Save(Path.Combine(folder, "request.xml"));
      return Accepted(new XAttribute("Ticket", ticket));
   }

   static XElement ContactInformation(XElement contact) {
      string folder = Directory.CreateDirectory(Path.Combine(DataDir, "contacts")).FullName;
      contact.Save(Path.Combine(folder, SafeName((string)contact.Attribute("UserName"), "contacto") + ".xml"));
      return Accepted();
   }

   static XElement Notifications(string user) {
      var list = new XElement("Notifications");
      string folder = Path.Combine(DataDir, "notifications");
      if (Directory.Exists(folder)) {
         foreach (string file in Directory.GetFiles(folder, "*.xml").OrderBy(f => f, StringComparer.Ordinal)) {
            XElement notification = XElement.Load(file);
            string forUser = (string)notification.Attribute("UserName") ?? "";
            if (forUser.Length == 0 || string.Equals(forUser, user, StringComparison.OrdinalIgnoreCase)) {
               list.Add(notification);
            }
         }
      }
      return Accepted(list);
   }

   static XElement Receipt(XElement receipt) {
      string folder = Directory.CreateDirectory(Path.Combine(DataDir, "receipts")).FullName;
      string name = SafeName((string)receipt.Attribute("ID"), "aviso") + "-" + SafeName((string)receipt.Attribute("UserName"), "usuario");
      receipt.Save(Path.Combine(folder, name + ".xml"));
      return Accepted();
   }

   /// <summary>The last segment of a name sent by the client, without characters a file name cannot hold.</summary>
   static string SafeName(string name, string fallback) {
      string result = Path.GetFileName((name ?? "").Replace('\\', '/'));
      foreach (char c in Path.GetInvalidFileNameChars()) result = result.Replace(c, '_');
      return result.Trim().Trim('.').Length == 0 ? fallback : result;
   }
}
