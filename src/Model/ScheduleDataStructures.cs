/*
 * Protocol Buffers contracts for the timetable embedded in the app and read in one call by
 * ScheduleManager. A Schedule links stops, per-stop stop times, trips and a service calendar
 * through integer lookup ids. Services carry weekday flags and a date range, and dated exceptions
 * add or drop one service on a given day.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Caltrain.Model
{
    [ProtoContract]
    public class Schedule
    {
        /// <summary>
        /// Keyed by the stop's string Id, which the view model rebuilds as a display name plus "
        /// Caltrain".
        /// </summary>
        [ProtoMember(1)]
        public Dictionary<string, Stop> StopsById;
        /// <summary>
        /// Keyed by Stop.LookupId, not by the string Id, and each list holds every stop time at
        /// that stop.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<int, List<StopTime>> StopTimesByStopId;
        /// <summary>
        /// Keyed by Trip.LookupId, which is how a StopTime reaches its trip's ServiceId.
        /// </summary>
        [ProtoMember(3)]
        public Dictionary<int, Trip> TripsByLookupId;
        [ProtoMember(4)]
        public Calendar Calendar;
    }

    [ProtoContract]
    public class StopTime
    {
        [ProtoMember(1)]
        public int TripLookupId;
        [ProtoMember(2)]
        public TimeSpan ArrivalTime;
        [ProtoMember(3)]
        public TimeSpan DepartureTime;
        [ProtoMember(4)]
        public int StopLookupId;
        /// <summary>
        /// Position of the stop within its trip; GetSchedule treats a higher value as a later stop
        /// on the same run.
        /// </summary>
        [ProtoMember(5)]
        public int Sequence;
        [ProtoMember(6)]
        public string TrainId;
    }

    [ProtoContract]
    public class Stop
    {
        [ProtoMember(1)]
        public int LookupId;
        [ProtoMember(2)]
        public string Id;
        [ProtoMember(3)]
        public double Latitude;
        [ProtoMember(4)]
        public double Longitude;
        [ProtoMember(5)]
        public int ZoneId;
    }

    [ProtoContract]
    public class Trip
    {
        [ProtoMember(1)]
        public int LookupId;
        [ProtoMember(2)]
        public string Id;
        [ProtoMember(3)]
        public string RouteId;
        [ProtoMember(4)]
        public string ServiceId;
    }

    [ProtoContract]
    public class Service
    {
        [ProtoMember(1)]
        public string Id;
        /// <summary>
        /// Indexed directly by DayOfWeek in GetSchedule, so all seven days must be present or the
        /// lookup throws.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<DayOfWeek, Boolean> Days;
        [ProtoMember(3)]
        public DateTime StartDate;
        [ProtoMember(4)]
        public DateTime EndDate;
    }

    [ProtoContract]
    public class ServiceException
    {
        [ProtoMember(1)]
        public string ServiceId;
        /// <summary>
        /// True adds the service on the exception's date, false removes it.
        /// </summary>
        [ProtoMember(2)]
        public Boolean AddedOrRemoved;
    }

    [ProtoContract]
    public class Calendar
    {
        [ProtoMember(1)]
        public Service[] Services;
        /// <summary>
        /// Keyed by date, so at most one exception applies to any single day.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<DateTime, ServiceException> Exceptions;
    }
}
