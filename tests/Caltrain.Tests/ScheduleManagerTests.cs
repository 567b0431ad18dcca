/*
 * Loads the schedule through ScheduleManager and checks GetSchedule for each direction, for
 * weekday against weekend services, for the inclusive date bounds, for skipped stops and for
 * unknown stations. Each call builds and initializes a new manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caltrain.Model;
using Xunit;

namespace Caltrain.Tests
{
    public class ScheduleManagerTests
    {
        private static readonly DateTime Monday = new DateTime(2026, 12, 14);
        private static readonly DateTime Saturday = new DateTime(2026, 12, 19);

        private static List<string> Trains(string start, string end, DateTime date)
        {
            ScheduleManager manager = new ScheduleManager();
            manager.Initialize();
            // Initialize runs before GetSchedule. The station keys are the display names with "
            // Caltrain" appended.
            return manager.GetSchedule(start + " Caltrain", end + " Caltrain", date).Select(r => r.Key.TrainId).ToList();
        }

        [Fact]
        public void DirectionFollowsTheStopSequenceSortedByDeparture()
        {
            Assert.Equal(new[] { "102", "502", "142", "196" }, Trains("San Francisco", "Palo Alto", Monday));
            Assert.Equal(new[] { "101", "503", "143", "197" }, Trains("Palo Alto", "San Francisco", Monday));
        }

        [Fact]
        public void ServicesRunOnTheirWeekdaysWithinInclusiveDates()
        {
            Assert.Equal(new[] { "222", "262" }, Trains("San Francisco", "Palo Alto", Saturday));
            // The first and last day of the range still list the four weekday trains, and the days
            // just outside the range list none, so both bounds are inclusive.
            Assert.Equal(4, Trains("San Francisco", "Palo Alto", new DateTime(2026, 1, 1)).Count);
            Assert.Equal(4, Trains("San Francisco", "Palo Alto", new DateTime(2030, 12, 31)).Count);
            Assert.Empty(Trains("San Francisco", "Palo Alto", new DateTime(2025, 12, 31)));
            Assert.Empty(Trains("San Francisco", "Palo Alto", new DateTime(2031, 1, 1)));
        }

        [Fact]
        public void SkippedStationHasNoExpress()
        {
            // Express 502 does not stop at Bayshore, so it drops out of the list.
            Assert.Equal(new[] { "102", "142", "196" }, Trains("San Francisco", "Bayshore", Monday));
        }

        [Fact]
        public void UnknownStationThrows()
        {
            // An unknown station name throws KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => Trains("Oakland", "Palo Alto", Monday));
        }
    }
}
