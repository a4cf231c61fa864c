/*
 * Holds the inputs of an asynchronous insert-or-update of contacts (job code, contacts, referenced
 * data, transaction metadata, options) together with the callback and state that the AsyncResult
 * base receives. A Result string sits beside them for the outcome.
 */
using System;
using System.Collections.Generic;

using TalvoNix.WebServices;

namespace TalvoNix.SAPWebServices
{
    public class InsertOrUpdateContactsAsyncResult: AsyncResult
    {
        public string JobCode { get; set; }
        public ContactData[] Contacts { get; set; }
        public List<DataContractObject> ReferencedData { get; set; }
        public List<NameValuePair> TransactionMetadata { get; set; }
        public NameValuePair[] Options { get; set; }
        /// <summary>
        /// The constructor does not assign this, so it stays null until something sets it.
        /// </summary>
        public string Result { get; set; }

        /// <summary>
        /// Callback and state go to the AsyncResult base. Every other argument is stored exactly as
        /// passed, and the arrays and lists are kept by reference, not copied.
        /// </summary>
        public InsertOrUpdateContactsAsyncResult(
            AsyncCallback callback,
            object state,
            string jobCode,
            ContactData[] contacts,
            List<DataContractObject> referencedData,
            List<NameValuePair> transactionMetadata,
            NameValuePair[] options
        ) : base(callback, state)
        {
            JobCode = jobCode;
            Contacts = contacts;
            ReferencedData = referencedData;
            TransactionMetadata = transactionMetadata;
            Options = options;
        }
    }
}
