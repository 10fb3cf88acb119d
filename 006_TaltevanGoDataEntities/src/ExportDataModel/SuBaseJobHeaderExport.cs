/*
 * Header record for one run of a job: its key and name, start and end times, status, machine and
 * application identity, material, and the configured output and copy sizes and counts. Every
 * property has JsonProperty Order -2. Json.NET treats a property with no Order as -1, so these
 * header fields are written before any property without an order. One case is EventDetails, which
 * SuCompleteJobExportMo adds. The same class is also marked for data-contract and XML serializers,
 * which ignore that ordering.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Taltevan.GoData.ModelBinders.Converters;

namespace Taltevan.GoData.Entities.ExportDataModel
{
    [Description("Represents a job ran on GoProduce application")]
    [DataContract]
    [XmlRoot(ElementName = "SuBaseJobHeaderExport")]
    public class SuBaseJobHeaderExport
    {
        [Description("Unique key each time a job is ran for an output")]
        [DataMember]
        [JsonProperty(Order = -2)]
        public Guid JobKey { get; set; }

        [Description("Name of the file or specified job name while importing/running a job")]
        [DataMember]
        [JsonProperty(Order = -2)]
        public string JobName { get; set; }

        [Description("Start date and time from when a job is outputed/imported")]
        [DataMember]
        [JsonConverter(typeof(SuCustomDateTimeConverter), "yyyy-MM-dd-HH-mm-ss")]
        [JsonProperty(Order = -2)]
        public DateTime StartDate { get; set; }

        [Description("End date and time of the job output")]
        [DataMember]
        [JsonConverter(typeof(SuCustomDateTimeConverter), "yyyy-MM-dd-HH-mm-ss")]
        [JsonProperty(Order = -2)]
        public DateTime? EndDate { get; set; }

        [Description("Status of the job")]
        [DataMember]
        [JsonProperty(Order = -2)]
        public string JobStatusDescription { get; set; }

        [Description("Serial number of the cutting device")]
        [DataMember]
        [JsonProperty(Order = -2)]
        public string MachineID { get; set; }

        [Description("Material used on the job")]
        [DataMember]
        [JsonProperty(Order = -2)]
        public string MaterialName { get; set; }

        [Description("Material thickness")]
        [DataMember]
        [JsonProperty(Order = -2)]
        public double MaterialThickness { get; set; }

        /// <summary>
        /// A plain string, not an SuMetricUnits value, so any text is accepted and GetDescription
        /// does not apply to it.
        /// </summary>
        [Description("Unit of measurement used in the job")]
        [DataMember]
        [JsonProperty(Order = -2)]
        public string Unit { get; set; }

        [Description("Number of outputs configured")]
        [DataMember]
        [JsonProperty(Order = -2)]
        public double NumberOfJobs { get; set; }

        [Description("Number of copies configured on the output of a job")]
        [DataMember]
        [JsonProperty(Order = -2)]
        public double CopiesPerJob { get; set; }

        [Description("Vertical size of the output")]
        [DataMember]
        [JsonProperty(Order = -2)]
        public double VerticalJobSize { get; set; }

        [Description("Horizontal size of the output")]
        [DataMember]
        [JsonProperty(Order = -2)]
        public double HorizontalJobSize { get; set; }

        [Description("Vertical size of the output copy")]
        [DataMember]
        [JsonProperty(Order = -2)]
        public double VerticalCopySize { get; set; }

        [Description("Horizontal size of the output copy")]
        [DataMember]
        [JsonProperty(Order = -2)]
        public double HorizontalCopySize { get; set; }

        /// <summary>
        /// Completed outputs are an int, while the configured NumberOfJobs and CopiesPerJob above
        /// are doubles.
        /// </summary>
        [Description("Total number of outputs completed")]
        [DataMember]
        [JsonProperty(Order = -2)]
        public int TotalOutputJobCompleted { get; set; }

        [Description("Application software used")]
        [DataMember]
        [JsonProperty(Order = -2)]
        public string AppName { get; set; }

        [Description("Application software version")]
        [DataMember]
        [JsonProperty(Order = -2)]
        public string AppVersion { get; set; }

        [Description("Firmware version of the cutting device")]
        [DataMember]
        [JsonProperty(Order = -2)]
        public string MachineFirmwareID { get; set; }

        [Description("Model of the cutting device")]
        [DataMember]
        [JsonProperty(Order = -2)]
        public string MachineModel { get; set; }

        [Description("Cutting device rom revision")]
        [DataMember]
        [JsonProperty(Order = -2)]
        public string MachineRomRevision { get; set; }
    }
}
