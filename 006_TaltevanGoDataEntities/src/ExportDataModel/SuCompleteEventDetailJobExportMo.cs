/*
 * Adds only its own XML root name to SuBaseJobDetailExport; SuCompleteJobExportMo lists these as
 * EventDetails.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Taltevan.GoData.Entities.ExportDataModel
{
    [DataContract]
    [XmlRoot(ElementName = "SuCompleteEventDetailJobExportMo")]
    public class SuCompleteEventDetailJobExportMo : SuBaseJobDetailExport
    {
    }
}
