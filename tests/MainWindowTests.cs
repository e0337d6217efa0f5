/*
 * Checks the day list that the main window builds in its dailydatalist field, read through
 * TestEnvironment.Field. It covers the per-device totals and series shown for each day, and the
 * status each day gets.
 */
using AccredGenerator.enums;
using AccredGenerator.model;
using System;
using System.ComponentModel;
using System.Linq;
using Xunit;

namespace AccredGenerator.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void ListsTheDaysSinceFirstSalesWithServerTotalsAndGeneratesUnsentDays()
        {
            TestEnvironment.LoadSettings(MallKeyword.RLC, DateTime.Today.AddDays(-5));
            TestEnvironment.OnUiThread(() =>
            {
                using (AccredGenerator form = new AccredGenerator())
                {
                    BindingList<dailydata> days = TestEnvironment.Field<BindingList<dailydata>>(form, "dailydatalist");

                    // A first sales date five days back gives six rows, newest first, from today
                    // back to five days ago.
                    Assert.Equal(Enumerable.Range(0, 6).Select(x => DateTime.Today.AddDays(-x)), days.Select(x => x.Date));
                    Assert.Equal("POS1: 1,000.25" + Environment.NewLine + "POS2: 2,000.50", days[0].TotalSales);
                    Assert.Equal("POS1: 001010" + Environment.NewLine + "POS2: 002010", days[0].LastSeries);
                    // Four days ago the second device has no total and shows FETCHING, and that
                    // day alone lists as Unsent.
                    Assert.Equal("POS1: 1,000.25" + Environment.NewLine + "POS2: FETCHING", days[4].TotalSales);
                    Assert.Equal(Status.Unsent, days[4].Status.Key);
                    Assert.All(days.Where(x => x != days[4]), x => Assert.Equal(Status.Sent, x.Status.Key));
                }
            });
        }

        [Fact]
        public void DaysOfAMallWithoutDevicesListAsUnsent()
        {
            TestEnvironment.LoadSettings(MallKeyword.RLC, DateTime.Today.AddDays(-1));
            // With the device list cleared, every listed day is expected to be Unsent.
            globalvariables.deviceslist.Clear();
            TestEnvironment.OnUiThread(() =>
            {
                using (AccredGenerator form = new AccredGenerator())
                {
                    Assert.All(TestEnvironment.Field<BindingList<dailydata>>(form, "dailydatalist"), x => Assert.Equal(Status.Unsent, x.Status.Key));
                }
            });
        }
    }
}
