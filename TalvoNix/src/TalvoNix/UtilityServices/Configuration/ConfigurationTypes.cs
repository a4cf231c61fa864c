using System;
using System.Runtime.InteropServices;

namespace TalvoNix.UtilityServices.Configuration
{
    /// <summary>
    /// Which program is using the licence, as it tells AppConfiguration.Initialize.
    /// </summary>
    public enum LicenseUsage
    {
        BidActive,
        ConfigurationTool
    }

    /// <summary>
    /// The file format a job is archived in.
    /// </summary>
    public enum JobArchiveType
    {
        Bacpac,
        Mdf
    }

    /// <summary>
    /// The program that opens exported spreadsheets.
    /// </summary>
    public enum SpreadsheetApplication
    {
        Excel,
        Spreadsheet
    }

    /// <summary>
    /// Which units of measure quantities are shown in.
    /// </summary>
    public enum UnitOfMeasureViewMode
    {
        Default,
        Primary,
        Alternate,
        English,
        Metric
    }

    public class CurrentDisplayCurrencyChangedEventArgs : EventArgs
    {
        public CurrentDisplayCurrencyChangedEventArgs(string jobCode)
        {
            JobCode = jobCode;
        }

        /// <summary>
        /// The job whose display currency changed.
        /// </summary>
        public string JobCode { get; private set; }
    }

    public class UnitOfMeasureViewModeUpdatedEventArgs : EventArgs
    {
    }

    public class AccruedCostsModeUpdatedEventArgs : EventArgs
    {
        public AccruedCostsModeUpdatedEventArgs(bool isDisplayModeChanged, bool isAnyCategoryChanged)
        {
            IsDisplayModeChanged = isDisplayModeChanged;
            IsAnyCategoryChanged = isAnyCategoryChanged;
        }

        public bool IsDisplayModeChanged { get; private set; }

        public bool IsAnyCategoryChanged { get; private set; }
    }

    /// <summary>
    /// Per-client settings; <see cref="IClientConfigProvider"/> hands them out.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class ClientConfig : ICloneable
    {
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    [ComVisible(true)]
    public interface IClientConfigProvider
    {
        bool IsClientConfigExists();

        ClientConfig GetClientConfig();

        ClientConfig GetClientConfig(ClientConfig defaultConfig);

        void SetClientConfig(ClientConfig config);
    }
}
