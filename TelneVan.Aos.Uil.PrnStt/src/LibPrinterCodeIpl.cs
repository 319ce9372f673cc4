/*
 * Converts printer codes between XML and PrinterCode objects. ElementDetail writes a model's
 * detail codes as GpDetailPrinterCode elements, and ParseDetailToList reads such elements back
 * into a binding list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PrnStt;

namespace TelneVan.Aos.Uil.PrnStt {
	internal class LibPrinterCodeIpl {
		public IList<PrinterCode> ListPrinterCode { get; set; }

		internal void ParseDetailToList(XElement valItemMaster, ref GBindingList<PrinterCode> refDetailList) {
			PrinterCode vEntity;
			// Descendants finds matching elements at any depth. Each detail needs all nine
			// children, because Element returns null for a missing one and reading Value then
			// throws.
			foreach (XElement vDetail in valItemMaster.Descendants("GpDetailPrinterCode")) {
				vEntity = new PrinterCode();
				vEntity.PrinterModel = vDetail.Element("PrinterModel").Value;
				vEntity.Characteristic = vDetail.Element("Characteristic").Value;
				vEntity.Code1 = vDetail.Element("Code1").Value;
				vEntity.Code2 = vDetail.Element("Code2").Value;
				vEntity.Code3 = vDetail.Element("Code3").Value;
				vEntity.Code4 = vDetail.Element("Code4").Value;
				vEntity.Code5 = vDetail.Element("Code5").Value;
				vEntity.Code6 = vDetail.Element("Code6").Value;
				vEntity.Code7 = vDetail.Element("Code7").Value;
				refDetailList.Add(vEntity);
			}
		}

		internal XElement ElementDetail(PrinterModel valMaster) {
			XElement vItemMaster = new XElement("GpDataPrinterCode", valMaster.DetailPrinterCode.Select(
					vEntity => new XElement("GpDetailPrinterCode",
					new XElement("PrinterModel", valMaster.Model),
					new XElement("Characteristic", vEntity.Characteristic),
					new XElement("Code1", vEntity.Code1),
					new XElement("Code2", vEntity.Code2),
					new XElement("Code3", vEntity.Code3),
					new XElement("Code4", vEntity.Code4),
					new XElement("Code5", vEntity.Code5),
					new XElement("Code6", vEntity.Code6),
					new XElement("Code7", vEntity.Code7)
					))
					);
			return vItemMaster;
		}
	}
}
