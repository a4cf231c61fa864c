/*
 * Contracts between callers and pluggable service providers. A provider names the service types
 * and modes it supports, turns a request into request XML with an owner window, and processes
 * response XML. Responses expose their data as named tables, each a list of string dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TalvoNix.ServiceProviders.Common
{
    /// <summary>
    /// Flags, so a provider that supports both modes reports Sync | Async, which is value 3.
    /// </summary>
    [Flags]
    public enum HDServiceMode
    {
        None = 0,
        Sync = 1,
        Async = 2,
    };

    public interface IHDServiceProvider
    {
        string[] ServiceTypes { get; }
        string HumanReadableName { get; }
        HDServiceMode SupportedModes { get; }
        string CreateRequestXml(IHDServiceRequest request, IWin32Window owner);
        bool ProcessResponseXml(string responseXml);
    }

    public interface IHDServiceRequest
    {
        string ServiceType { get; }
        object Data { get; }
    }

    public interface IHDServiceResponse
    {
        string ServiceType { get; }
        string ProviderName { get; }
        string XML { get; }
        IList<string> TableNames { get; }
        IList<IDictionary<string, string>> GetItems(string tableName);
    }

    public delegate string HDServiceCallbackDelegate(IHDServiceRequest request,
        string xmlIn,
        string providerName,
        object context);

    public enum Operation
    {
        Reference,
        Insert,
        Update,
        Delete,
        InsertOrUpdate,
        // Values of their own: a name is also the request XML's element name (ToString).
        CreateOrUpdate,
        Move
    }
}
