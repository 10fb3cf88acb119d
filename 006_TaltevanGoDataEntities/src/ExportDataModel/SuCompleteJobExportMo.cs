/*
 * Pairs one job header with its event details. In Json.NET output, EventDetails follows the header
 * fields, which carry Order -2.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Taltevan.GoData.Entities.ExportDataModel
{
    [DataContract]
    [XmlRoot(ElementName = "SuCompleteJobExportMo")]
    public class SuCompleteJobExportMo : SuBaseJobHeaderExport
    {
        [DataMember]
        public List<SuCompleteEventDetailJobExportMo> EventDetails { get; set; }
    }
}
