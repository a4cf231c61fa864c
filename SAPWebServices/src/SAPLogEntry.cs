/*
 * Holds one log handle's normalized state and round-trips it through a Hashtable keyed by property
 * name, storing Messages as one pipe-joined string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TalvoNix.SAPWebServices
{
    public class SAPLogEntry
    {
        public string TransactionID { get; set; }
        public string LogNumber { get; set; }
        public string Username { get; set; }
        public DateTime? Created { get; set; }
        public DateTime? Updated { get; set; }
        public string InterfaceName { get; set; }
        public string JobCode { get; set; }
        public List<string> Messages { get; set; }
        public string Status { get; set; }

        public Hashtable SaveToHashtable()
        {
            var saveHashtable = new Hashtable();

            // Writes one key per public property; because reflection is used, new properties are
            // saved and loaded without changes here.
            foreach (PropertyInfo properties in typeof (SAPLogEntry).GetProperties())
            {
                saveHashtable.Add(properties.Name, properties.GetValue(this, null));
            }

            if (Messages != null)
            {
                // For example, ["a","b"] is stored as "a|b"; a null list stays as a null value
                // under the key.
                saveHashtable["Messages"] = String.Join("|", Messages.ToArray());
            }

            return saveHashtable;
        }

        public static SAPLogEntry LoadFromHashtable(Hashtable hashtable)
        {
            var entry = new SAPLogEntry();

            foreach (PropertyInfo properties in typeof (SAPLogEntry).GetProperties())
            {
                // A missing key reads back as null and clears that property; each value must
                // already have the property's type, or SetValue throws.
                if (properties.Name != "Messages")
                {
                    properties.SetValue(entry, hashtable[properties.Name], null);
                }
            }

            if (hashtable.ContainsKey("Messages"))
            {
                var messagesString = (string) hashtable["Messages"];
                if (messagesString != null)
                {
                    // Splitting on '|' reverses the join, so "a|b" loads as two messages.
                    entry.Messages = messagesString.Split('|').ToList();
                }
            }

            return entry;
        }
    }
}
