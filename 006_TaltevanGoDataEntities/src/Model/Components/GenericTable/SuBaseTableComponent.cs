using System;
using System.Collections.Generic;

namespace Taltevan.GoData.Entities.Model.Components.GenericTable
{
    /// <summary>
    /// To be used for a BaseTableComponenet that could be inherited from each concerned related pages.
    /// This model should have a component for search, sort and so forth.
    /// For now it is static and contains what is bare minimum.
    /// </summary>
    /// <typeparam name="T">Type of data that is being presented.</typeparam>
    public class SuBaseTableComponent<T>
    where T : class
    {
        /// <summary>
        /// TableColumns starts null, while TableData starts as an empty list.
        /// </summary>
        public List<string> TableColumns { get; set; }

        public List<T> TableData { get; set; } = new List<T>();
    }
}
