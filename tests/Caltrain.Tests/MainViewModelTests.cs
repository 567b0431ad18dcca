/*
 * Drives the view model through the shared locator and dispatcher, pumping after each change as
 * the example program does. xUnit builds LaunchFixture once, before the class's tests run, so it
 * records the launch state before any test changes the saved choices. Choose builds a view model
 * through a new locator and sets the start, destination and date in that order. The tests then
 * check the train lists, Swap, the next-train selection, and that the choices survive
 * ViewModelLocator.Cleanup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Caltrain.ViewModel;
using Xunit;

namespace Caltrain.Tests
{
    /// <summary>
    /// What the first view model showed at launch, before any test changed the saved choices.
    /// </summary>
    public class LaunchFixture
    {
        public List<string> Stations;
        public string Start;
        public string End;
        public DateTime Date;
        public string[] Trains;

        public LaunchFixture()
        {
            // The Pump on the next line lets any work queued during construction finish before the
            // values are copied.
            MainViewModel main = new ViewModelLocator().Main;
            MainViewModelTests.Pump();
            Stations = main.Stations.ToList();
            Start = main.SelectedStartStation;
            End = main.SelectedDestinationStation;
            Date = main.TravelDate;
            Trains = MainViewModelTests.Numbers(main);
        }
    }

    /// <summary>
    /// Runs the view model as App.xaml joins it; the locator, the settings and the dispatcher are
    /// shared, so these tests stay in one class.
    /// </summary>
    public class MainViewModelTests : IClassFixture<LaunchFixture>
    {
        /// <summary>
        /// These dates are used only for their weekday: one picks the weekday services and the
        /// other the weekend services.
        /// </summary>
        private static readonly DateTime Monday = new DateTime(2026, 12, 14);
        private static readonly DateTime Saturday = new DateTime(2026, 12, 19);
        /// <summary>
        /// The view model's train numbers carry a "#" that the schedule's bare train ids lack.
        /// </summary>
        private static readonly string[] WeekdaySouth = { "#102", "#502", "#142", "#196" };
        private static readonly string[] WeekdayNorth = { "#101", "#503", "#143", "#197" };
        private static readonly string[] WeekendSouth = { "#222", "#262" };
        private readonly LaunchFixture launch;

        public MainViewModelTests(LaunchFixture launch)
        {
            this.launch = launch;
        }

        /// <summary>
        /// Waits one second of idle, longer than the example program, so slower queued work still
        /// finishes before the asserts.
        /// </summary>
        internal static void Pump()
        {
            Deployment.Current.Dispatcher.Pump(TimeSpan.FromSeconds(1));
        }

        internal static string[] Numbers(MainViewModel main)
        {
            return main.TrainSchedules.Select(t => t.TrainNumber).ToArray();
        }

        private static MainViewModel Choose(string start, string end, DateTime date)
        {
            MainViewModel main = new ViewModelLocator().Main;
            main.SelectedStartStation = start;
            Pump();
            main.SelectedDestinationStation = end;
            Pump();
            main.TravelDate = date;
            Pump();
            return main;
        }

        [Fact]
        public void LaunchShowsFirstToLastStationToday()
        {
            Assert.Equal(23, launch.Stations.Count);
            Assert.Equal("San Francisco", launch.Stations[0]);
            Assert.Equal("San Jose Diridon", launch.Stations[22]);
            Assert.Equal("San Francisco", launch.Start);
            Assert.Equal("San Jose Diridon", launch.End);
            // The launch date is today, so the expected list depends on whether today is a
            // weekend.
            Assert.Equal(DateTime.Today, launch.Date);
            bool weekend = DateTime.Today.DayOfWeek == DayOfWeek.Saturday || DateTime.Today.DayOfWeek == DayOfWeek.Sunday;
            Assert.Equal(weekend ? WeekendSouth : WeekdaySouth, launch.Trains);
        }

        [Fact]
        public void ChoosingStationsListsThatDirection()
        {
            MainViewModel main = Choose("Palo Alto", "San Francisco", Monday);

            Assert.Equal(WeekdayNorth, Numbers(main));
            // Times come back on today's date whatever the chosen day. For example, the first
            // train from Palo Alto leaves at 05:25, which appears as DateTime.Today plus 5 h 25
            // min.
            Assert.Equal(DateTime.Today.AddHours(5).AddMinutes(25), main.TrainSchedules[0].DepartureTime);
            Assert.Equal(DateTime.Today.AddHours(6).AddMinutes(20), main.TrainSchedules[0].ArrivalTime);
        }

        [Fact]
        public void ChoosingDateListsThatDaysServices()
        {
            MainViewModel main = Choose("San Francisco", "Palo Alto", Saturday);
            Assert.Equal(WeekendSouth, Numbers(main));

            // This date lies past every service's end date, so the list is empty.
            main.TravelDate = new DateTime(2031, 1, 1);
            Pump();
            Assert.Empty(main.TrainSchedules);
        }

        [Fact]
        public void SwapExchangesStationsAndRecomputesOnce()
        {
            MainViewModel main = Choose("San Francisco", "Palo Alto", Monday);
            int recomputes = 0;
            // Counts only TrainSchedules notifications. The swap changes two stations, but the
            // list must be rebuilt once, not once for each station.
            main.PropertyChanged += (sender, e) => recomputes += e.PropertyName == MainViewModel.TrainSchedulesPropertyName ? 1 : 0;

            main.Swap.Execute(null);
            Pump();

            Assert.Equal("Palo Alto", main.SelectedStartStation);
            Assert.Equal("San Francisco", main.SelectedDestinationStation);
            Assert.Equal(WeekdayNorth, Numbers(main));
            Assert.Equal(1, recomputes);
        }

        [Fact]
        public void NextTrainIsTheFirstAfterNowAndSelected()
        {
            // Now is read inside Choose, so the test brackets it with before and after and asserts
            // only what holds for any moment in between.
            DateTime before = DateTime.Now;
            MainViewModel main = Choose("San Francisco", "Palo Alto", Monday);
            DateTime after = DateTime.Now;

            List<TrainSchedule> trains = main.TrainSchedules.ToList();
            int next = trains.FindIndex(t => t.NextAvailable);
            // At most one train is the next train, and there is none when every train has already
            // left.
            Assert.Equal(next < 0 ? 0 : 1, trains.Count(t => t.NextAvailable));
            Assert.All(trains.Take(next < 0 ? trains.Count : next), t => Assert.True(t.DepartureTime <= after));
            if (next >= 0)
            {
                Assert.True(trains[next].DepartureTime > before);
                Assert.Same(trains[next], main.SelectedTrainSchedule);
            }
        }

        [Fact]
        public void ChoicesSurviveClosing()
        {
            MainViewModel before = Choose("Menlo Park", "Sunnyvale", Saturday);

            // A new locator after Cleanup gives a new view model. The choices come back from the
            // settings, which last for the life of the process.
            ViewModelLocator.Cleanup();
            MainViewModel main = new ViewModelLocator().Main;
            Pump();

            Assert.NotSame(before, main);
            Assert.Equal("Menlo Park", main.SelectedStartStation);
            Assert.Equal("Sunnyvale", main.SelectedDestinationStation);
            Assert.Equal(Saturday, main.TravelDate);
            Assert.Equal(WeekendSouth, Numbers(main));
        }
    }
}
