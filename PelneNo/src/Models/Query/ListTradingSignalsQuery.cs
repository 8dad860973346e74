/*
 * Carries the filters for listing trading signals; only the datetime range and sort order come
 * from the query string.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System;

namespace PelneNo.Models.Query
{
    public sealed record ListTradingSignalsQuery
    {
        [BindNever]
        public string IdNumber { get; set; }
        /// <summary>
        /// If a key is absent, its bound value stays DateTime.MinValue.
        /// </summary>
        [FromQuery(Name = "datetime[gte]")]
        public DateTime DatetimeGte { get; set; }
        [FromQuery(Name = "datetime[lte]")]
        public DateTime DatetimeLte { get; set; }
        [FromQuery(Name = "sortOrder")]
        public string SortOrder { get; set; } = "desc";
    }
}
