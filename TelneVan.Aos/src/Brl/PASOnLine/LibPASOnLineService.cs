/*
 * The client of the online support web service (PAS en línea). Its address is the application
 * setting PASOnLineServiceUrl (default http://127.0.0.1:8095/pasonline/, a service on this
 * machine). Requests and answers are XML over HTTP; every answer is a Respuesta element whose
 * Success attribute is S or N and whose Mensajes/Mensaje elements carry the reason in Description.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Cnf;

namespace TelneVan.Aos.Brl.PASOnLine {
   internal static class LibPASOnLineService {
      internal const string UrlSettingKey = "PASOnLineServiceUrl";
      private const string DefaultUrl = "http://127.0.0.1:8095/pasonline/";
      private const int TimeoutMilliseconds = 30000;

      internal static string BaseUrl() {
         string vResult = LibAppSettings.ReadAppSettingsKey(UrlSettingKey);
         if (LibString.IsNullOrEmpty(vResult, true)) {
            vResult = DefaultUrl;
         }
         return vResult.EndsWith("/") ? vResult : vResult + "/";
      }

      internal static LibResponse Get(string valPath) {
         HttpWebRequest vRequest = (HttpWebRequest)WebRequest.Create(BaseUrl() + valPath);
         vRequest.Method = "GET";
         vRequest.Timeout = TimeoutMilliseconds;
         return ReadResponse(vRequest);
      }

      internal static LibResponse Post(string valPath, XElement valBody) {
         byte[] vBody = Encoding.UTF8.GetBytes(valBody.ToString(SaveOptions.DisableFormatting));
         HttpWebRequest vRequest = (HttpWebRequest)WebRequest.Create(BaseUrl() + valPath);
         vRequest.Method = "POST";
         vRequest.ContentType = "text/xml; charset=utf-8";
         vRequest.ContentLength = vBody.Length;
         vRequest.Timeout = TimeoutMilliseconds;
         using (Stream vStream = vRequest.GetRequestStream()) {
            vStream.Write(vBody, 0, vBody.Length);
         }
         return ReadResponse(vRequest);
      }

      private static LibResponse ReadResponse(HttpWebRequest valRequest) {
         XmlDocument vInfo = new XmlDocument();
         using (HttpWebResponse vResponse = (HttpWebResponse)valRequest.GetResponse())
         using (StreamReader vReader = new StreamReader(vResponse.GetResponseStream(), Encoding.UTF8)) {
            vInfo.LoadXml(vReader.ReadToEnd());
         }
         return new LibResponse() {
            Success = LibConvert.SNToBool(vInfo.DocumentElement.GetAttribute("Success")),
            Info = vInfo
         };
      }

      internal static string Text(DateTime valValue) {
         return XmlConvert.ToString(valValue, XmlDateTimeSerializationMode.Unspecified);
      }

      internal static DateTime Date(string valText) {
         return LibString.IsNullOrEmpty(valText, true) ? DateTime.MinValue : XmlConvert.ToDateTime(valText, XmlDateTimeSerializationMode.Unspecified);
      }
   }
}
