/*
 * Immutable-in-practice row for one trip between the chosen stations. Departure and arrival are
 * already anchored to today, NextAvailable is true for at most one row in a list, and TrainNumber
 * carries a leading "#", as in "#101".
 */
using GalaSoft.MvvmLight;
using System;
using Caltrain.Model;

namespace Caltrain.ViewModel
{
    public class TrainSchedule
    {
        public DateTime DepartureTime { get; set; }
        public DateTime ArrivalTime { get; set; }
        public Boolean NextAvailable { get; set; }
        public string TrainNumber { get; set; }

        public TrainSchedule(DateTime departureTime, DateTime arrivalTime, Boolean nextAvailable, string trainNumber)
        {
            this.DepartureTime = departureTime;
            this.ArrivalTime = arrivalTime;
            this.NextAvailable = nextAvailable;
            this.TrainNumber = trainNumber;
        }
    }
}
