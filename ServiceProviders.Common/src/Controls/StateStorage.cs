/*
 * Keeps named string values in memory and persists them as one name|value line each in an isolated
 * storage file. Callers store values directly or by reflecting over an object's property path,
 * which may be dotted, and restore them the same way, with SetProperty converting the saved text
 * back to the property's type. Save replaces the whole file with the current dictionary, and Load
 * clears the dictionary before reading, so values not yet saved are lost on Load.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO.IsolatedStorage;
using System.Reflection;

namespace TalvoNix.ServiceProviders.Common.Controls
{
    public class StateStorage
    {
        private string mFileName;
        /// <summary>
        /// Keys and values are held in escaped form, as they appear in the file.
        /// </summary>
        private Dictionary<string, string> mData = new Dictionary<string, string>();

        public StateStorage(string filename)
        {
            mFileName = filename;
        }
        public void Save()
        {
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(
                new IsolatedStorageFileStream(mFileName, System.IO.FileMode.Create)))
            {
                foreach (KeyValuePair<string, string> kvp in mData)
                {
                    sw.WriteLine(string.Format("{0}|{1}", kvp.Key, kvp.Value));
                }
            }
        }
        public void Load()
        {
            mData.Clear();
            try
            {
                // OpenOrCreate means a missing file yields an empty store rather than an error.
                using (System.IO.StreamReader sr = new System.IO.StreamReader(
                    new IsolatedStorageFileStream(mFileName, System.IO.FileMode.OpenOrCreate)))
                {
                    while (!sr.EndOfStream)
                    {
                        // Only the text between the first and second '|' becomes the value, so a
                        // value holding an unescaped '|' is read back cut short; a line with no '|'
                        // throws.
                        string[] arr = sr.ReadLine().Split('|');
                        mData[arr[0]] = arr[1];
                    }
                }
            }
            catch (System.IO.FileNotFoundException)
            { 
                //ignore
            }
        }
        public void AddValue(string name, string value)
        {
            // The name is escaped here and again in GetValue, so lookups match the stored keys.
            name = Escape(name);
            value = Escape(value);
            mData[name] = value;
        }
        public string GetValue(string name, string defaultValue)
        {
            string ret;
            if (mData.TryGetValue(Escape(name), out ret))
                return Unescape(ret);
            return defaultValue;
        }
        public void SaveObjectProperty(string id, object obj, string propertyName)
        {
            // Each segment of the path is read in turn, so Font.Size reads obj.Font and then its
            // Size.
            string[] splits = propertyName.Split(new char[] { '.' });
            string name = id + "." + propertyName;
            object value = obj;
            for (int i = 0; i < splits.Length; i++)
            {
                value = GetProperty(value, splits[i]);
            }
            // The final value is turned into text, so an int 120 is stored as the string 120.
            string sValue = (string)Convert.ChangeType(value, typeof(String));
            AddValue(name, sValue);
        }
        public void RestoreObjectProperty(string id, object obj, string propertyName)
        {
            string name = id + "." + propertyName;
            // The sentinel marks a missing entry; a stored value equal to it in any letter case is
            // also skipped.
            string sValue = GetValue(name, "~notfound~");
            if (sValue.Equals("~notfound~", StringComparison.InvariantCultureIgnoreCase))
                return;
            string[] splits = propertyName.Split(new char[] { '.' });
            object value = obj;
            // All but the last segment are read to find the object that owns the property being
            // set.
            for (int i = 0; i < splits.Length - 1; i++)
            {
                value = GetProperty(value, splits[i]);
            }
            SetProperty(value, splits[splits.Length - 1], sValue);
        }
        public bool SetProperty(object obj, string propertyName, object val)
        {
            try
            {
                PropertyInfo pi = obj.GetType().GetProperty(propertyName);
                if (pi == null)
                {
                    return false;
                }
                // The saved text is converted to the property's type, for example 120 to an int
                // for Width. Any failure, including a failed conversion, returns false.
                val = Convert.ChangeType(val, pi.PropertyType);
                pi.SetValue(obj, val, null);
                return true;
            }
            catch 
            {
                return false;
            }
        }

        public object GetProperty(object obj, string propertyName)
        {
            try
            {
                PropertyInfo pi = obj.GetType().GetProperty(propertyName);
                if (pi == null)
                {
                    return false;
                }
                return pi.GetValue(obj, null);
            }
            catch 
            {
                return null;
            }
        }
        private string Escape(string s)
        {
            // The pipe is replaced first, so the separator that Save writes cannot appear inside a
            // key or value.
            s = s.Replace("|", "{~p~}");
            s = s.Replace("\\r\\n", "{~rn~}");
            s = s.Replace("\\r", "{~r~}");
            s = s.Replace("\\n", "{~n~}");
            s = s.Replace("\r", "{~cr~}");
            s = s.Replace("\n", "{~lf~}");
            return s;
        }
        private string Unescape(string s)
        {
            s = s.Replace("{~p~}", "|");
            s = s.Replace("{~rn~}", "\\r\\n");
            s = s.Replace("{~r~}", "\\r");
            s = s.Replace("{~n~}", "\\n");
            s = s.Replace("{~cr~}", "\r");
            s = s.Replace("{~lf~}", "\n");
            return s;
        }
    }
}
