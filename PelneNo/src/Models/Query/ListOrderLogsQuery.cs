/*
 * Carries the filters for listing order logs, binding a datetime range and sort order from the
 * query string.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System;
using System.Collections.Generic;

namespace PelneNo.Models.Query
{
    public sealed record ListOrderLogsQuery
    {
        /// <summary>
        /// Model binding skips this property, so it stays empty unless code adds accounts.
        /// </summary>
        [BindNever]
        public List<String> BrokerageAccounts { get; set; } = new List<String>();
        [FromQuery(Name = "datetime[gte]")]
        public DateTime DatetimeGte { get; set; }
        [FromQuery(Name = "datetime[lte]")]
        public DateTime DatetimeLte { get; set; }
        [FromQuery(Name = "sortOrder")]
        public string SortOrder { get; set; } = "desc";
    }
}
