/*
 * Serializable carrier of forecast settings: method UIDs, per-entry plug total costs, a man-hours
 * forecast and change date, author and notes. Boolean Is… and Has… properties sit beside value
 * properties of matching names. Nothing here links a flag to its value, so their meaning rests
 * with the callers that fill the object.
 */
using System;
using System.Xml.Serialization;

namespace TalvoNix.JobProgressServices
{
    [Serializable]
    public class ForecastValues
    {
        public Guid ForecastMethodUid
        {
            get;
            set;
        }

        public Guid ForecastMethodByUserUid
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to null until assigned; no length is fixed here.
        /// </summary>
        public double[] PlugForecastTotalCosts
        {
            get;
            set;
        }

        public double ManHoursForecast
        {
            get;
            set;
        }

        public DateTime ForecastMethodChangedDate
        {
            get;
            set;
        }

        public string ForecastMethodChangedBy
        {
            get;
            set;
        }

        public string ForecastMethodChangeNotes
        {
            get;
            set;
        }

        public Boolean IsForecastMethodUid
        {
            get;
            set;
        }

        public Boolean IsPlugForecastTotalCosts
        {
            get;
            set;
        }

        public Boolean IsManHoursForecast
        {
            get;
            set;
        }

        public Boolean IsForecastMethodChangedDate
        {
            get;
            set;
        }

        public Boolean IsForecastMethodChangeNotes
        {
            get;
            set;
        }

        public Boolean HasPlugForecast
        {
            get;
            set;
        }
    }
}
