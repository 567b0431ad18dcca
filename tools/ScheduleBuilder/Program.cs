/*
 * Reads four GTFS CSV files and writes the schedule model with protobuf-net. Stops are read first,
 * then trips, then stop times, then the calendar. The order matters, because each stop-time row is
 * linked through the GTFS-id maps built from stops and trips. Stops and trips get sequential
 * 1-based lookup ids, and stop times are grouped by the lookup id of their stop. The first
 * argument is the folder and the second is the output file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Caltrain.Model;
using ProtoBuf;

namespace Caltrain.ScheduleBuilder
{
    /// <summary>
    /// Turns a GTFS folder (stops, trips, stop_times and calendar) into the embedded schedule:
    /// ScheduleBuilder GTFS_FOLDER OUTPUT_FILE.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            string folder = args[0];
            Schedule schedule = new Schedule();

            // Stop ids that share a stop_name are one station; stations keep the file's order.
            schedule.StopsById = new Dictionary<string, Stop>();
            // Several GTFS stop ids can map to one Stop here. That Stop keeps the id, coordinates
            // and zone of the first row with its name.
            Dictionary<string, Stop> stopsByGtfsId = new Dictionary<string, Stop>();
            foreach (Dictionary<string, string> row in Read(folder, "stops.txt"))
            {
                Stop stop;
                if (!schedule.StopsById.TryGetValue(row["stop_name"], out stop))
                {
                    stop = new Stop();
                    // Lookup ids are 1-based and follow the order in which names are first seen; a
                    // repeated name adds no new id.
                    stop.LookupId = schedule.StopsById.Count + 1;
                    stop.Id = row["stop_id"];
                    stop.Latitude = double.Parse(row["stop_lat"], CultureInfo.InvariantCulture);
                    stop.Longitude = double.Parse(row["stop_lon"], CultureInfo.InvariantCulture);
                    // A zone_id that does not parse leaves ZoneId at 0.
                    int.TryParse(row["zone_id"], out stop.ZoneId);
                    schedule.StopsById.Add(row["stop_name"], stop);
                }
                stopsByGtfsId[row["stop_id"]] = stop;
            }

            schedule.TripsByLookupId = new Dictionary<int, Trip>();
            Dictionary<string, Trip> tripsByGtfsId = new Dictionary<string, Trip>();
            Dictionary<string, string> trainIds = new Dictionary<string, string>();
            foreach (Dictionary<string, string> row in Read(folder, "trips.txt"))
            {
                Trip trip = new Trip();
                // A repeated trip_id throws on Add.
                trip.LookupId = tripsByGtfsId.Count + 1;
                trip.Id = row["trip_id"];
                trip.RouteId = row["route_id"];
                trip.ServiceId = row["service_id"];
                tripsByGtfsId.Add(trip.Id, trip);
                trainIds.Add(trip.Id, row["trip_short_name"]);
                schedule.TripsByLookupId.Add(trip.LookupId, trip);
            }

            // Every station gets a list, even a station with no stop times. This lets the Add
            // below index by any stop's lookup id.
            schedule.StopTimesByStopId = schedule.StopsById.Values.ToDictionary(s => s.LookupId, s => new List<StopTime>());
            foreach (Dictionary<string, string> row in Read(folder, "stop_times.txt"))
            {
                StopTime stopTime = new StopTime();
                // A trip_id or stop_id that is not in the earlier files throws
                // KeyNotFoundException.
                stopTime.TripLookupId = tripsByGtfsId[row["trip_id"]].LookupId;
                stopTime.ArrivalTime = ParseTime(row["arrival_time"]);
                stopTime.DepartureTime = ParseTime(row["departure_time"]);
                stopTime.StopLookupId = stopsByGtfsId[row["stop_id"]].LookupId;
                stopTime.Sequence = int.Parse(row["stop_sequence"]);
                stopTime.TrainId = trainIds[row["trip_id"]];
                schedule.StopTimesByStopId[stopTime.StopLookupId].Add(stopTime);
            }

            List<Service> services = new List<Service>();
            foreach (Dictionary<string, string> row in Read(folder, "calendar.txt"))
            {
                Service service = new Service();
                service.Id = row["service_id"];
                service.Days = new Dictionary<DayOfWeek, Boolean>();
                foreach (DayOfWeek day in Enum.GetValues<DayOfWeek>())
                {
                    // The column names are the DayOfWeek names in lower case, from sunday to
                    // saturday; only "1" counts as running on that day.
                    service.Days[day] = row[day.ToString().ToLowerInvariant()] == "1";
                }
                // Both dates use the GTFS yyyyMMdd form.
                service.StartDate = DateTime.ParseExact(row["start_date"], "yyyyMMdd", CultureInfo.InvariantCulture);
                service.EndDate = DateTime.ParseExact(row["end_date"], "yyyyMMdd", CultureInfo.InvariantCulture);
                services.Add(service);
            }
            schedule.Calendar = new Model.Calendar();
            schedule.Calendar.Services = services.ToArray();

            using (FileStream output = File.Create(args[1]))
            {
                Serializer.Serialize(output, schedule);
            }
        }

        /// <summary>
        /// The rows of a GTFS file, each keyed by the header's column names.
        /// </summary>
        private static IEnumerable<Dictionary<string, string>> Read(string folder, string file)
        {
            // Lines are split on every comma and their cells trimmed, and blank lines are skipped.
            // A row with fewer cells than the header throws. Because the method uses yield, the
            // file is read only when enumeration starts.
            string[] lines = File.ReadAllLines(Path.Combine(folder, file));
            string[] header = lines[0].Split(',');
            foreach (string line in lines.Skip(1).Where(l => l.Trim().Length > 0))
            {
                string[] cells = line.Split(',');
                yield return Enumerable.Range(0, header.Length).ToDictionary(i => header[i].Trim(), i => cells[i].Trim());
            }
        }

        /// <summary>
        /// H:MM:SS after midnight; the hours may pass 24 for trains that run past midnight.
        /// </summary>
        private static TimeSpan ParseTime(string time)
        {
            // Hours above 23 roll into days: "25:10:00" becomes 1.01:10:00.
            int[] parts = time.Split(':').Select(int.Parse).ToArray();
            return new TimeSpan(parts[0], parts[1], parts[2]);
        }
    }
}
