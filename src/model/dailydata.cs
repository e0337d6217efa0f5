/*
 * Describes one date's row for a data-bound view: its date, last series, total sales and a status
 * paired with display text. Each setter stores the new value and then raises PropertyChanged with
 * the property's name, so bound controls refresh.
 */
using AccredGenerator.enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace AccredGenerator.model
{
    public class dailydata : INotifyPropertyChanged
    {
        private DateTime _Date;
        public DateTime Date
        {
            get { return _Date; }
            set
            {
                _Date = value;
                // The string passed must match the property name exactly, or bound controls will
                // not pick up the change.
                NotifyPropertyChanged("Date");
            }
        }

        private string _LastSeries;
        public string LastSeries
        {
            get { return _LastSeries; }
            set
            {
                _LastSeries = value;
                NotifyPropertyChanged("LastSeries");
            }
        }

        private string _TotalSales;
        public string TotalSales
        {
            get { return _TotalSales; }
            set
            {
                _TotalSales = value;
                NotifyPropertyChanged("TotalSales");
            }
        }

        /// <summary>
        /// KeyValuePair is an immutable struct, so the status can only change by assigning a whole
        /// new pair, which raises the event.
        /// </summary>
        private KeyValuePair<Status, string> _Status;
        public KeyValuePair<Status, string> Status
        {
            get { return _Status; }
            set
            {
                _Status = value;
                NotifyPropertyChanged("Status");
            }
        }


        #region "INotifyPropertyChanged"
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string p)
        {
            // With no subscribers the event is null, and nothing is raised.
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(p));
            }
        }
        #endregion
    }
}
