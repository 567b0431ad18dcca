/*
 * Loads the embedded timetable and answers trip queries between two stops on a date. Initialize
 * must run first, because every other method reads the deserialized schedule. GetSchedule works
 * out which services run that day, pairs each departure at the start stop with later stops of the
 * same trip at the end stop, and sorts the pairs by departure.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using ProtoBuf;

namespace Caltrain.Model {
    public class ScheduleManager {
        private Schedule schedule;

        public void Initialize()
        {
            // The resource name includes the default namespace, so renaming the namespace or the
            // file changes what this finds.
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Caltrain.schedule"))
            {
                schedule = Serializer.Deserialize<Schedule>(stream);
            }
        }

        public List<String> GetStations()
        {
            // Order follows the dictionary's key enumeration, which the view model uses for its
            // default start and end choices.
            return schedule.StopsById.Keys.ToList<String>();
        }

        public List<KeyValuePair<StopTime, StopTime>> GetSchedule(String startStation, String endStation, DateTime date)
        {
            Dictionary<String, Service> servicesForDate = new Dictionary<string,Service>();
            foreach (Service service in schedule.Calendar.Services)
            {
                // Both range ends are inclusive, and Add needs the service ids in Services to be
                // distinct.
                if (service.Days[date.DayOfWeek] && date >= service.StartDate && date <= service.EndDate)
                {
                    servicesForDate.Add(service.Id, service);
                }
            }
            // A calendar exception adds (AddedOrRemoved true) or removes a service on its date.
            ServiceException exception;
            if (schedule.Calendar.Exceptions != null && schedule.Calendar.Exceptions.TryGetValue(date, out exception))
            {
                if (exception.AddedOrRemoved)
                {
                    // If no service has that id, the key still maps to null, and ContainsKey below
                    // still admits its trips.
                    servicesForDate[exception.ServiceId] = schedule.Calendar.Services.FirstOrDefault(s => s.Id == exception.ServiceId);
                }
                else
                {
                    servicesForDate.Remove(exception.ServiceId);
                }
            }
            // An unknown station name throws KeyNotFoundException here, as does a stop with no
            // stop times in the two lookups below.
            int startLookup = schedule.StopsById[startStation].LookupId;
            int endLookup = schedule.StopsById[endStation].LookupId;
            
            List<StopTime> leaving = schedule.StopTimesByStopId[startLookup];
            List<StopTime> arriving = schedule.StopTimesByStopId[endLookup];

            List<KeyValuePair<StopTime, StopTime>> departures = new List<KeyValuePair<StopTime, StopTime>>();

            foreach (StopTime startTime in leaving)
            {
                // Example: trip 7 stops at the start with sequence 3 and at the end with sequence
                // 9, so it pairs; a trip running the other way has a lower end sequence and is
                // skipped.
                IEnumerable<StopTime> corresponding = from t in arriving where t.TripLookupId == startTime.TripLookupId && t.Sequence > startTime.Sequence && servicesForDate.ContainsKey(schedule.TripsByLookupId[t.TripLookupId].ServiceId) select t;
                foreach (StopTime correspondingStopTime in corresponding)
                {
                    departures.Add(new KeyValuePair<StopTime, StopTime>(startTime, correspondingStopTime));
                }
            }

            // Sorting uses the start stop's departure only, and List.Sort does not keep the order
            // of equal times.
            departures.Sort((x, y) => x.Key.DepartureTime.CompareTo(y.Key.DepartureTime));

            return departures;
        }
    }
}
