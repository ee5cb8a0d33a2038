/*
 * Turns career balance points into a single line chart. The points are sorted by date and, unless
 * the report type is "M", narrowed to a date window. Each point becomes an entry labelled with its
 * day and balance. Null or empty input gives null, and so does any exception, after it is logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microcharts;
using SkiaSharp;
using BraroDex.Models;
using BraroDex.UtilityClasses;

namespace BraroDex.ViewModels.MicochartModel
{
    public static class ChartData
    {
        public static List<Chart> GetGraphData(List<CareerGraphData> lstGraphData, string ReportType, DateTime StartDay, DateTime EndDay)
        {
            try
            {
                if (lstGraphData == null || lstGraphData.Count == 0) return null;

                IEnumerable<CareerGraphData> points = lstGraphData.OrderBy(x => x.Date);
                // Both bounds are exclusive and compared by calendar day only, so a start of 1 Mar
                // and an end of 5 Mar keep 2, 3 and 4 Mar. A null ReportType also filters, and a
                // start on or after the end skips the filter.
                if (ReportType != "M" && StartDay < EndDay)
                    points = points.Where(x => x.Date.Date > StartDay.Date && x.Date.Date < EndDay.Date);

                var entries = points.Select(x => new ChartEntry((float)x.Balance)
                {
                    Label = x.Date.ToString("dd MMM"),
                    ValueLabel = x.Balance.ToString("n0"),
                    Color = x.Balance < 0 ? SKColor.Parse("#A71D22") : SKColor.Parse("#2ECC71")
                }).ToList();

                // If the filter removes every point, a chart with an empty entry list is returned
                // rather than null.
                return new List<Chart> { new LineChart { Entries = entries } };
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChartData-GetGraphData " + ex.Message);
            }
            return null;
        }
    }
}
