/*
 * Wraps one page of items with paging metadata; SuPaginationMetaData works out the page count and
 * the next and previous flags once, in its constructor, from the total count, page size and
 * current page.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Taltevan.GoData.Entities.Model.ApiResponse
{
    /// <summary>
    /// This represents the generic payload structure for response returned 
    /// to indicate all the resources with pagination data.
    /// </summary>
    /// <typeparam name="T">Type of object in the response Items.</typeparam>
    [DataContract]
    [Description("Response structure for requests.")]
    [XmlRoot(ElementName = "SuPageResults")]
    public class SuPageResults<T>
    {
        [JsonProperty(Order = -2)]
        [DataMember(Order = 1)]
        [Description("Contains meta data about paging.")]
        public SuPaginationMetaData Pagination { get; set; }

        [JsonProperty(Order = -2)]
        [DataMember(Order = 2)]
        [Description("Contains the resource data of the request.")]
        public System.Collections.Generic.IEnumerable<T> Items { get; set; }
    }

    [DataContract]
    [XmlRoot(ElementName = "SuPaginationMetaData")]
    public class SuPaginationMetaData
    {
        /// <summary>
        /// Only constructor, so the derived values are set together with the three inputs and never
        /// left at their defaults.
        /// </summary>
        public SuPaginationMetaData(int totalCount, int pageSize, int currentPage)
        {
            TotalCount = totalCount;
            PageSize = pageSize;
            CurrentPage = currentPage;
            // Divides as double and rounds up: 45 items at 10 per page gives 4.5, so 5 pages. A
            // pageSize of zero makes the quotient non-finite, so pageSize is expected to be
            // positive.
            TotalPages = (int)Math.Ceiling(totalCount / (double)pageSize);
            // Compared against the derived TotalPages: page 4 of 5 gives true, page 5 of 5 gives
            // false.
            HasNext = CurrentPage < TotalPages;
            // Pages count from 1, so only page 1 or lower has no previous page.
            HasPrevious = CurrentPage > 1;
        }

        [JsonProperty(Order = -2)]
        [Description("Page number of the result")]
        [DataMember]
        public int CurrentPage { get; set; }

        [JsonProperty(Order = -2)]
        [Description("Shows if there is available next page from the current page")]
        [DataMember]
        public bool HasNext { get; set; }

        [JsonProperty(Order = -2)]
        [Description("Shows if there is a previous page of the current page")]
        [DataMember]
        public bool HasPrevious { get; set; }

        [JsonProperty(Order = -2)]
        [Description("Total records to show in a page")]
        [DataMember]
        public int PageSize { get; set; }

        [JsonProperty(Order = -2)]
        [Description("Total records available if not paged.")]
        [DataMember]
        public int TotalCount { get; set; }

        /// <summary>
        /// Derived in the constructor; setting TotalCount or PageSize later does not recompute it,
        /// HasNext or HasPrevious.
        /// </summary>
        [JsonProperty(Order = -2)]
        [Description("Contains meta data about paging.")]
        [DataMember]
        public int TotalPages { get; set; }
    }
}
