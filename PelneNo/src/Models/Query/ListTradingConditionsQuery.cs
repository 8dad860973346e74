/*
 * Carries the filters for listing trading conditions, binding a validity flag, datetime range and
 * sort order from the query string.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System;

namespace PelneNo.Models.Query
{
    public sealed record ListTradingConditionsQuery
    {
        /// <summary>
        /// This is never bound from the request, so it is null until code sets it.
        /// </summary>
        [BindNever]
        public string IdNumber { get; set; }
        [FromQuery(Name = "onlyValid")]
        public bool OnlyValid { get; set; } = false;
        [FromQuery(Name = "datetime[gte]")]
        public DateTime DatetimeGte { get; set; }
        [FromQuery(Name = "datetime[lte]")]
        public DateTime DatetimeLte { get; set; }
        [FromQuery(Name = "sortOrder")]
        public string SortOrder { get; set; } = "desc";
    }
}
