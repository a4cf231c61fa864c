/*
 * Lists and applies user-interface languages. GetLanguageInfo and GetLanguageChoices turn culture
 * names into LanguageInfo pairs of culture name and display name. The choices are the en-US entry
 * plus every install subdirectory that holds the UI resource assembly. All SetUICulture overloads
 * end in the thread-and-name overload, which changes only the thread's UI culture and logs a bad
 * name instead of throwing; the default and configuration variants only choose which name to pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Runtime.InteropServices;

namespace TalvoNix.UtilityServices.Configuration
{
    /// <summary>
    /// Contains utility methods for language settings.
    /// </summary>
    [ComVisible(true)]
    public class LanguageUtility
    {
        /// <summary>
        /// Defines the key for the default language
        /// </summary>
        public const string DefaultId = "en-US";

        /// <summary>
        /// The file containing user interface resource strings. 
        /// This is used to determine if a directory contains a language.
        /// </summary>
        private const string QualifyingFileName = "UserInterface.resources.dll";

        /// <summary>
        /// Represents information about a language, containing an ID and name.
        /// </summary>
        public class LanguageInfo
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="LanguageInfo"/> class.
            /// </summary>
            /// <param name="id">The identifier.</param>
            /// <param name="name">The name.</param>
            public LanguageInfo(string id, string name)
            {
                // Stores id and name as given, without validation; ToString returns only the name,
                // so the display name is what appears wherever the object is turned into text.
                Id = id;
                Name = name;
            }

            /// <summary>
            /// Gets or sets the id.
            /// </summary>
            /// <value>The id.</value>
            public string Id
            {
                get; set;
            }

            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            /// <value>The name.</value>
            public string Name
            {
                get; set;
            }

            /// <summary>
            /// Returns a <see cref="System.String"/> that represents this instance.
            /// </summary>
            /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Gets the <c>LanguageInfo</c> with the specified ID.
        /// </summary>
        /// <returns>A new instance of <c>LanguageInfo</c> that contains the ID and name of the language. Returns null, if invalid.</returns>
        public static LanguageInfo GetLanguageInfo(string id)
        {
            // Stays null if the culture lookup throws, so an unknown culture name reaches the
            // caller as a null result.
            LanguageInfo info = null;
            try
            {
                //Default to the factory ID.
                if (id == null)
                {
                    // A null id is treated as en-US, so GetLanguageInfo(null) returns the en-US
                    // entry instead of null.
                    id = DefaultId;
                }

                CultureInfo cultureToBe = CultureInfo.GetCultureInfo(id);
                info = new LanguageInfo(id, cultureToBe.DisplayName);
            }
            catch
            {
            }

            return info;
        }

        /// <summary>
        /// Gets a list of supported languages that are currently installed.
        /// </summary>
        public static LanguageInfo[] GetLanguageChoices()
        {
            // en-US is added first, before the install path is read, so the result holds at least
            // that entry unless the en-US lookup itself throws.
            List<LanguageInfo> choices = new List<LanguageInfo>();
            try
            {
                //The first is always the factory language (it's in the root directory).
                CultureInfo cultureToBe = CultureInfo.GetCultureInfo(DefaultId);
                LanguageInfo info = new LanguageInfo(DefaultId, cultureToBe.DisplayName);
                choices.Add(info);

                //Now, get each directory in the install path.
                foreach (
                    DirectoryInfo directory in new DirectoryInfo(AppConfiguration.Instance.InstallPath).GetDirectories()
                    )
                {
                    // Each directory has its own try, so a failing folder is logged and skipped
                    // while the remaining folders are still examined.
                    try
                    {
                        //Since there are other server side directories, make sure this is a culture-qualified folder
                        //with our native dlls installed
                        if (directory.GetFiles(QualifyingFileName).Length == 0)
                        {
                            //Not a supported language...move on.
                            continue;
                        }

                        // Appending a separator and taking the directory part gives back the
                        // folder name itself, e.g. fr-FR plus a separator comes back as fr-FR.
                        string languageName = Path.GetDirectoryName(directory.Name + Path.DirectorySeparatorChar);
                        //Double-check and make sure this isn't the factory language
                        if (string.Compare(languageName, DefaultId, true) == 0)
                        {
                            // The comparison ignores case, so a folder named en-us is skipped too
                            // and en-US never appears twice.
                            continue;
                        }

                        // A folder whose name is not a culture name throws here, and the inner
                        // catch logs it instead of listing it.
                        cultureToBe = CultureInfo.GetCultureInfo(languageName);
                        info = new LanguageInfo(languageName, cultureToBe.DisplayName);
                        choices.Add(info);
                    }
                    catch (Exception ex)
                    {
                        LogManager.Log(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Log(ex);
            }

            return choices.ToArray();
        }

        /// <summary>
        /// Sets the current UI culture being used by the currently executing 
        /// thread to the supported default culture.
        /// </summary>
        public static void SetUICultureDefault() {            
            // Uses the same en-US default that GetLanguageChoices lists first.
            SetUICultureDefault(System.Threading.Thread.CurrentThread);
        }
        /// <summary>
        /// Sets the current UI culture being used by the specified 
        /// thread to the supported default culture.
        /// </summary>
        public static void SetUICultureDefault(System.Threading.Thread thread) {            
            SetUICulture(thread, DefaultId);
        }

        /// <summary>
        /// Sets the current UI culture being used by the currently executing 
        /// thread to the culture stored in <c>AppConfiguration</c>.
        /// </summary>
        public static void SetUICultureFromConfig()
        {
            SetUICultureFromConfig(System.Threading.Thread.CurrentThread);
        }
        /// <summary>
        /// Sets the current UI culture being used by the specified thread
        /// to the culture stored in <c>AppConfiguration</c>.
        /// </summary>
        public static void SetUICultureFromConfig(System.Threading.Thread thread)
        {
            // Does nothing until AppConfiguration is initialized, so the thread's UI culture stays
            // as it was.
            if (AppConfiguration.IsInitialized)
            {
                SetUICulture(thread, AppConfiguration.Instance.Language);
            }
        }

        /// <summary>
        /// Sets the current UI culture being used by the currently executing 
        /// thread to the culture specified by <c>Language</c>.
        /// </summary>
        /// <param name="language">The language.</param>
        public static void SetUICulture(string language)
        {
            SetUICulture(System.Threading.Thread.CurrentThread, language);
        }

        /// <summary>
        /// Sets the current UI culture being used by the currently executing 
        /// thread to the culture specified by <c>Language</c>.
        /// </summary>
        /// <param name="thread">The thread being affected.</param>
        /// <param name="language">The language.</param>
        public static void SetUICulture(System.Threading.Thread thread, string language)
        {
            try
            {
                // Starting from the thread's formatting culture means a null or empty language
                // sets the UI culture to match CurrentCulture, e.g. a thread formatting in de-DE
                // also gets a de-DE UI culture.
                CultureInfo cultureToBe = thread.CurrentCulture;
                if (!string.IsNullOrEmpty(language))
                {
                    cultureToBe = new CultureInfo(language);
                }

                // Only CurrentUICulture changes; CurrentCulture and its number and date formatting
                // stay as they were. An invalid language throws before this line, so the UI
                // culture is left unchanged and the error is only logged.
                thread.CurrentUICulture = cultureToBe;
            }
            catch (Exception e)
            {
                LogManager.Log(e);
            }
        }
    }
}
