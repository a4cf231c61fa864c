/*
 * Bundles the inputs of an asynchronous insert-or-update of resources with the AsyncResult
 * callback and state. It mirrors the contacts variant, except that it carries ResourceData items.
 */
using System;
using System.Collections.Generic;

using TalvoNix.WebServices;

namespace TalvoNix.SAPWebServices
{
    public class InsertOrUpdateResourcesAsyncResult: AsyncResult
    {
        public string JobCode { get; set; }
        public ResourceData[] Resources { get; set; }
        public List<DataContractObject> ReferencedData { get; set; }
        public List<NameValuePair> TransactionMetadata { get; set; }
        public NameValuePair[] Options { get; set; }
        /// <summary>
        /// No constructor argument fills this, so it is null until it is assigned after
        /// construction.
        /// </summary>
        public string Result { get; set; }

        /// <summary>
        /// Only callback and state reach the base class. The remaining arguments land in the
        /// properties unchanged, so a null argument leaves a null property and the caller's array
        /// or list instance is shared.
        /// </summary>
        public InsertOrUpdateResourcesAsyncResult(
            AsyncCallback callback,
            object state,
            string jobCode,
            ResourceData[] resources,
            List<DataContractObject> referencedData,
            List<NameValuePair> transactionMetadata,
            NameValuePair[] options
        ): base(callback, state)
        {
            JobCode = jobCode;
            Resources = resources;
            ReferencedData = referencedData;
            TransactionMetadata = transactionMetadata;
            Options = options;
        }
    }
}
