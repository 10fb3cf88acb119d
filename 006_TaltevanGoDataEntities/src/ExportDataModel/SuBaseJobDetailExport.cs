/*
 * Flat record of one event captured while a job runs, marked for data-contract, XML and Json.NET
 * serialization. Its JobKey carries the same key as SuBaseJobHeaderExport.JobKey, which is how
 * each detail row is tied to its header. SuCompleteJobExportMo nests these records, through the
 * SuCompleteEventDetailJobExportMo subclass, as its EventDetails list.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Taltevan.GoData.ModelBinders.Converters;

namespace Taltevan.GoData.Entities.ExportDataModel
{
    [Description("Represents the details of a job header")]
    [DataContract]
    [XmlRoot(ElementName = "SuBaseJobDetailExport")]
    public class SuBaseJobDetailExport
    {
        [Description("Name of the file or specified job name while importing/running a job")]
        [DataMember]
        public string JobID { get; set; }

        [Description("Unique key each time a job is ran for an output and links to job header")]
        [DataMember]
        public Guid JobKey { get; set; }

        [Description("Type of detail event")]
        [DataMember]
        public string EventDescription { get; set; }

        [Description("Date and time the detail event was captured")]
        [DataMember]
        [JsonConverter(typeof(SuCustomDateTimeConverter), "yyyy-MM-dd-HH-mm-ss")]
        public DateTime LogStamp { get; set; }

        [Description("Code for the type of event")]
        [DataMember]
        public int EventID { get; set; }

        [Description("Incremental digit for each event saved")]
        [DataMember]
        public int EventLogID { get; set; }

        [Description("Serial number of the cutting device")]
        [DataMember]
        public string MachineID { get; set; }

        [Description("Method used on the job")]
        [DataMember]
        public int MethodNum { get; set; }

        [Description("Current output on process during event capture")]
        [DataMember]
        public int OutputNum { get; set; }

        [Description("Total segment fo the job")]
        [DataMember]
        public int SegmentCount { get; set; }

        [Description("Current segment on process during event capture")]
        [DataMember]
        public int SegmentNum { get; set; }
    }
}
