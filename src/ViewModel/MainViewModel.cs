/*
 * View model for the main page. It loads the timetable once, shows station names without the "
 * Caltrain" suffix, and restores the last start, end and travel date from isolated storage
 * settings. Any change of station or date queues SaveAndRecomputeTimings on the thread pool. That
 * method locks the instance, builds the trip list, marks the next departure after now, hands the
 * list and selection to the UI dispatcher, and writes the choices back to settings.
 */
using GalaSoft.MvvmLight;
using System;
using Caltrain.Model;
using System.Windows;
using System.Threading;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

namespace Caltrain.ViewModel
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// <para>
    /// See http://www.galasoft.ch/mvvm/getstarted
    /// </para>
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds display names: the stop ids with their trailing " Caltrain" cut off.
        /// </summary>
        private ObservableCollection<string> stations;

        /// <summary>
        /// Replaced as a whole from the dispatcher, never edited in place; assigning the same
        /// reference raises nothing.
        /// </summary>
        public ObservableCollection<TrainSchedule> TrainSchedules
        {
            get
            {
                return trainSchedules;
            }

            set
            {
                if (trainSchedules == value)
                {
                    return;
                }

                trainSchedules = value;
                RaisePropertyChanged(TrainSchedulesPropertyName);
            }
        }

        /// <summary>
        /// Display name; SaveAndRecomputeTimings appends " Caltrain" again before looking up the
        /// stop.
        /// </summary>
        private string selectedStartStation;
        private string selectedDestinationStation;

        private ScheduleManager scheduleManager;



        private ObservableCollection<TrainSchedule> trainSchedules;

        /// <summary>
        /// Initializes a new instance of the MainViewModel class.
        /// </summary>
        public MainViewModel()
        {
            this.scheduleManager = new ScheduleManager();
            // Must come before GetStations, which reads the loaded schedule.
            scheduleManager.Initialize();

            this.Stations = new ObservableCollection<string>();
            foreach (string s in scheduleManager.GetStations())
            {
                // Example: "Palo Alto Caltrain" becomes "Palo Alto"; a name without the suffix
                // makes LastIndexOf return -1 and Remove throw.
                this.Stations.Add(s.Remove(s.LastIndexOf(" Caltrain")));
            }
            // Only "Start" is tested, because SaveAndRecomputeTimings always writes "Start" and
            // "End" together.
            if (IsolatedStorageSettings.ApplicationSettings.Contains("Start"))
            {
                this.selectedStartStation = (string)IsolatedStorageSettings.ApplicationSettings["Start"];
                this.selectedDestinationStation = (string)IsolatedStorageSettings.ApplicationSettings["End"];
            }
            else
            {
                // Defaults to the first and last stations; an empty station list throws here.
                this.selectedStartStation = this.Stations[0];
                this.selectedDestinationStation = this.Stations[this.Stations.Count-1];
            }
            RaisePropertyChanged("Stations");

            if (IsolatedStorageSettings.ApplicationSettings.Contains(TravelDatePropertyName))
            {
                this.travelDate = (DateTime)IsolatedStorageSettings.ApplicationSettings[TravelDatePropertyName];
            }
            else
            {
                this.travelDate = DateTime.Today;
            }
            RaisePropertyChanged(TravelDatePropertyName);

            // Runs on the constructing thread, so results are only posted to the dispatcher at
            // this point.
            this.SaveAndRecomputeTimings();

            // When the constructor runs on the UI thread, the list posted above is applied after
            // this empty one and replaces it.
            this.TrainSchedules = new ObservableCollection<TrainSchedule>();
        }

        public string ApplicationTitle
        {
            get {
                return "Caltrain";
            }
        }
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, with no equality check.
        /// </summary>
        public ObservableCollection<string> Stations {

            get {
                return stations;
            }

            set {
                stations = value;
                RaisePropertyChanged("Stations");
            }

        }

        public string SelectedStartStation
        {
            get
            {
                return selectedStartStation;
            }

            set
            {
                // There is no equality check, so setting the same station still queues a
                // recompute.
                selectedStartStation = value;
                RaisePropertyChanged("SelectedStartStation");
                // The recompute runs off the UI thread. Each change queues its own run; the runs
                // take turns, so the last one reads the latest choices and posts its results last.
                ThreadPool.QueueUserWorkItem((o) => { SaveAndRecomputeTimings(); });
            }
        }

        public string SelectedDestinationStation
        {
            get {
                return selectedDestinationStation;
            }

            set {
                selectedDestinationStation = value;
                RaisePropertyChanged("SelectedDestinationStation");
                ThreadPool.QueueUserWorkItem((o) => { SaveAndRecomputeTimings(); });
            }
        }

        private DateTime travelDate;
        /// <summary>
        /// Only the date part matters for service selection; the listed times are still placed on
        /// today's date.
        /// </summary>
        public DateTime TravelDate
        {
            get
            {
                return travelDate;
            }

            set
            {
                travelDate = value;
                RaisePropertyChanged(TravelDatePropertyName);
                ThreadPool.QueueUserWorkItem((o) => { SaveAndRecomputeTimings(); });
            }
        }

        public ICommand Swap
        {
            get
            {
                // Each get returns a new command, and the swap writes the backing fields directly
                // so a swap queues one recompute, not two.
                return new RelayCommand(() =>
                {
                    string tmp = selectedStartStation;
                    this.selectedStartStation = this.selectedDestinationStation;
                    this.selectedDestinationStation = tmp;
                    RaisePropertyChanged("SelectedStartStation");
                    RaisePropertyChanged("SelectedDestinationStation");
                    ThreadPool.QueueUserWorkItem((o) => { SaveAndRecomputeTimings(); });
                });
            }
        }

        /// <summary>
        /// Locks on this instance, so concurrent thread pool runs execute one at a time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void SaveAndRecomputeTimings()
        {
            string startStation = this.SelectedStartStation + " Caltrain";
            string endStation = this.SelectedDestinationStation + " Caltrain";

            // Set once the first upcoming departure is found, so at most one entry is flagged.
            bool next = false;

            ObservableCollection<TrainSchedule> newSchedule = new ObservableCollection<TrainSchedule>();

            TrainSchedule nextTrainSchedule = null;

            List<KeyValuePair<StopTime, StopTime>> result = scheduleManager.GetSchedule(startStation, endStation, this.TravelDate);
            foreach (KeyValuePair<StopTime, StopTime> r in result)
            {
                // Times are added to today, not to TravelDate; a TimeSpan above 24 hours, such as
                // 25:10, lands on tomorrow at 01:10.
                DateTime departureTime = DateTime.Today + r.Key.DepartureTime;
                DateTime arrivalTime = DateTime.Today + r.Value.ArrivalTime;
                Boolean nextRun = false;
                // Results are sorted by departure, so the first later one is the next train;
                // example: at 08:00 with 07:30, 08:15 and 09:00, only 08:15 is flagged.
                if (!next && departureTime > DateTime.Now)
                {
                    next = true;
                    nextRun = true;
                }

                TrainSchedule trainSchedule = new TrainSchedule(departureTime, arrivalTime, nextRun, String.Format("#{0}", r.Key.TrainId));
                newSchedule.Add(trainSchedule);

                if (nextRun)
                {
                    nextTrainSchedule = trainSchedule;
                }
            }

            if (!this.IsInDesignMode)
            {

                // The bound collection has to be replaced on the UI thread, and this method
                // usually runs on the thread pool.
                Deployment.Current.Dispatcher.BeginInvoke(delegate()
                {
                    TrainSchedules = newSchedule;
                });
                if (next)
                {
                    // Posted after the list update, so the dispatcher sets the selection once the
                    // new list is in place.
                    Deployment.Current.Dispatcher.BeginInvoke(delegate()
                    {
                        SelectedTrainSchedule = nextTrainSchedule;
                    });
                }
            }

            // These values are what the constructor reads back on the next start.
            IsolatedStorageSettings.ApplicationSettings["Start"] = this.SelectedStartStation;
            IsolatedStorageSettings.ApplicationSettings["End"] = this.SelectedDestinationStation;
            IsolatedStorageSettings.ApplicationSettings[TravelDatePropertyName] = this.TravelDate;
        }

        /// <summary>
        /// The <see cref="TrainSchedules" /> property's name.
        /// </summary>
        public const string TrainSchedulesPropertyName = "TrainSchedules";

        /// <summary>
        /// The <see cref="TravelDate" /> property's name.
        /// </summary>
        public const string TravelDatePropertyName = "TravelDate";

        private TrainSchedule selectedTrainSchedule = null;

        /// <summary>
        /// The <see cref="SelectedTrainSchedule" /> property's name.
        /// </summary>
        public const string SelectedTrainSchedulePropertyName = "SelectedTrainSchedule";

        /// <summary>
        /// Sets and gets the SelectedTrainSchedule property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public TrainSchedule SelectedTrainSchedule
        {
            get
            {
                return selectedTrainSchedule;
            }

            set
            {
                // Comparison is by reference, and an unchanged value raises no notification.
                if (selectedTrainSchedule == value)
                {
                    return;
                }

                selectedTrainSchedule = value;
                RaisePropertyChanged(SelectedTrainSchedulePropertyName);
            }
        }
    }
}
