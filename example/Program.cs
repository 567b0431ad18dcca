/*
 * Runs the app's view model from the command line: it builds the locator, runs the queued
 * dispatcher work, applies the stations, date and swap taken from the arguments, and prints the
 * resulting train list. Every change to the view model is followed by a Pump, so work that the
 * change queued through the dispatcher has finished before the next step reads the model. Exit
 * code 2 means a usage error and 1 means an unknown station or a bad date; only 0 prints the page.
 */
using System;
using System.Globalization;
using System.Windows;
using Caltrain.View;
using Caltrain.ViewModel;

namespace Caltrain.Example
{
    /// <summary>
    /// Does the phone runtime's part: creates the Locator as App.xaml does, sets the pickers from
    /// the arguments [FROM TO [DATE]] [swap] and prints MainPage's list.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Pump returns once nothing has been queued for this long, so each step waits at least
        /// half a second before the program moves on.
        /// </summary>
        private static readonly TimeSpan Idle = TimeSpan.FromMilliseconds(500);

        public static int Main(string[] args)
        {
            // "swap" counts only as the last argument. "A B swap" gives swap true and count 2, and
            // a lone "swap" gives count 0, which swaps the launch stations.
            bool swap = args.Length > 0 && args[args.Length - 1] == "swap";
            int count = swap ? args.Length - 1 : args.Length;
            // A count of 0 keeps the launch choices. A count of 1 would name a start without a
            // destination, so it is rejected along with more than three values.
            if (count == 1 || count > 3)
            {
                Console.Error.WriteLine("usage: example [FROM TO [DATE]] [swap]");
                return 2;
            }

            ViewModelLocator locator = new ViewModelLocator();
            MainViewModel main = locator.Main;
            // Runs any work queued while the locator and view model were built, so the station
            // list and the launch choices are in place before Choose reads them.
            Deployment.Current.Dispatcher.Pump(Idle);

            int result = Choose(main, args, count, swap);
            if (result == 0)
            {
                Print(main);
            }

            // Reached on both the success path and the error path after the usage check.
            ViewModelLocator.Cleanup();
            return result;
        }

        /// <summary>
        /// Sets the stations, the date and swap one at a time, as the pickers and the button do.
        /// </summary>
        private static int Choose(MainViewModel main, string[] args, int count, bool swap)
        {
            // Only the first two arguments are stations. Each is checked before any property is
            // set, so a bad name returns 1 and leaves the choices untouched. With count 0 the loop
            // does not run.
            for (int i = 0; i < Math.Min(count, 2); i++)
            {
                if (!main.Stations.Contains(args[i]))
                {
                    Console.Error.WriteLine("Unknown station \"{0}\". The stations are:", args[i]);
                    Console.Error.WriteLine(string.Join(Environment.NewLine, main.Stations));
                    return 1;
                }
            }

            // The date starts as the current TravelDate, so it stays the same when no DATE is
            // given. Parsing with the invariant culture makes the accepted forms the same on every
            // machine.
            DateTime date = main.TravelDate;
            if (count == 3 && !DateTime.TryParse(args[2], CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                Console.Error.WriteLine("Not a date: \"{0}\"", args[2]);
                return 1;
            }

            // The start is set and pumped before the destination is set. This lets the recompute
            // queued by one change run before the next change, as happens when the pickers are
            // used one after another.
            if (count >= 2)
            {
                main.SelectedStartStation = args[0];
                Deployment.Current.Dispatcher.Pump(Idle);
                main.SelectedDestinationStation = args[1];
                Deployment.Current.Dispatcher.Pump(Idle);
            }
            if (count == 3)
            {
                main.TravelDate = date;
                Deployment.Current.Dispatcher.Pump(Idle);
            }
            if (swap)
            {
                // Runs the command with a null parameter, as the button does.
                main.Swap.Execute(null);
                Deployment.Current.Dispatcher.Pump(Idle);
            }
            return 0;
        }

        /// <summary>
        /// Prints the page as MainPage's item template shows it; "&gt;" marks the selected train.
        /// </summary>
        private static void Print(MainViewModel main)
        {
            // The converters are called directly, as the item template's bindings would call them.
            TimeConverter time = new TimeConverter();
            TrainTimingColorConverter color = new TrainTimingColorConverter();
            CultureInfo culture = CultureInfo.CurrentCulture;

            Console.WriteLine(main.ApplicationTitle);
            Console.WriteLine("from {0} to {1} on {2:yyyy-MM-dd (dddd)}", main.SelectedStartStation, main.SelectedDestinationStation, main.TravelDate);
            // Only this message appears for an empty list, because the loop below then prints
            // nothing.
            if (main.TrainSchedules.Count == 0)
            {
                Console.WriteLine("No trains.");
            }
            foreach (TrainSchedule train in main.TrainSchedules)
            {
                // The columns are the marker, departure time (10 wide), arrival time (10 wide),
                // train number (6 wide) and the colour name that the template uses for the next
                // train.
                Console.WriteLine("{0} {1,-10}{2,-10}{3,-6}{4}",
                    train == main.SelectedTrainSchedule ? ">" : " ",
                    time.Convert(train.DepartureTime, typeof(string), null, culture),
                    time.Convert(train.ArrivalTime, typeof(string), null, culture),
                    train.TrainNumber,
                    color.Convert(train.NextAvailable, typeof(string), null, culture));
            }
        }
    }
}
