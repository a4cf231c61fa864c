/*
 * Discovers plugins by loading every DLL under the ServiceConsumers and ServiceProviders folders
 * of the install path and picking public concrete types that implement the consumer, context
 * manager or provider interface. Context managers and consumers are instantiated into their
 * registries at once; provider types are kept, and CreateMenuStructure asks the context manager
 * for each provider service type for menu actions, storing a MenuInfo per action and hooking
 * HandleMenu. HandleMenu checks out licence modules, runs the manager's RequestService with a
 * cached provider and then checks the modules back in. LoadRibbonWithPlugins turns the stored menu
 * info into ribbon items, so it needs CreateMenuStructure to have run first. All state is static
 * and unlocked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using TalvoNix.ServiceProviders.Common;
using TalvoNix.SecurityServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ServiceProviders.BidBuild
{
    public static class HDServiceProviderLoader
    {
        /// <summary>
        /// Everything HandleMenu needs to serve one menu action: the service type, the provider and
        /// context manager types, and the licence modules to check out.
        /// </summary>
        public class MenuInfo
        {
            private string mActionIdentifier;
            private Type mTypeOfConsumer;

            private string mServiceType;
            private Type mProviderType;
            private Type mContextManagerType;
            private ModuleFlags[] mModules;

            public MenuInfo(string actionIdentifier, Type typeOfConsumer, string serviceType, Type providerType, Type contextManagerType, ModuleFlags[] modules)
            {
                mActionIdentifier = actionIdentifier;
                mTypeOfConsumer = typeOfConsumer;

                mServiceType = serviceType;
                mProviderType = providerType;
                mContextManagerType = contextManagerType;
                mModules = modules;
            }

            public string ActionIdentifier
            {
                get { return mActionIdentifier; }
                set { mActionIdentifier = value; }
            }

            public Type TypeOfConsumer
            {
                get { return mTypeOfConsumer; }
                set { mTypeOfConsumer = value; }
            }

            public string ServiceType
            {
                get { return mServiceType; }
                set { mServiceType = value; }
            }

            public Type ProviderType
            {
                get { return mProviderType; }
                set { mProviderType = value; }
            }

            public Type ContextManagerType
            {
                get { return mContextManagerType; }
                set { mContextManagerType = value; }
            }

            public ModuleFlags[] Modules
            {
                get { return mModules; }
                set { mModules = value; }
            }
        }

        private static readonly string ServiceProvidersFolder = AppConfiguration.Instance.InstallPath + "\\ServiceProviders";
        private static readonly string ServiceConsumersFolder = AppConfiguration.Instance.InstallPath + "\\ServiceConsumers";

        private static readonly string ServiceProviderTypeName = typeof(IHDServiceProvider).Name;
        private static readonly string ServiceConsumerTypeName = typeof(IHDServiceConsumer).Name;
        private static readonly string ServiceContextManagerTypeName = typeof(IHDServiceContextManager).Name;

        /// <summary>
        /// Keyed by the action's FullIdentifier; an action with the same identifier replaces the
        /// earlier entry.
        /// </summary>
        private static Dictionary<string, MenuInfo> mMenuInfoByActionID = new Dictionary<string, MenuInfo>();

        /// <summary>
        /// Null until providers are loaded; later loads append to the same list.
        /// </summary>
        private static List<Type> mServiceProviderTypes = null;
        private static Dictionary<Type, IHDServiceProvider> mServiceProvidersByType = new Dictionary<Type, IHDServiceProvider>();
        /// <summary>
        /// Per provider type, a sorted list of service types that already got menus, so calling
        /// CreateMenuStructure again neither adds menus nor attaches HandleMenu a second time.
        /// </summary>
        private static Dictionary<Type, List<string>> mProcessedServiceTypesByProviderType = new Dictionary<Type, List<string>>();

        public static void LoadProvidersAndConsumers(bool loadProviders)
        {
            try
            {
                // While plugins load, any assembly the runtime cannot resolve is answered by
                // HandleAssemblyResolve; the finally removes the handler, which works because
                // delegates to the same static method compare equal.
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(HandleAssemblyResolve);

                // load consumer and context
                List<Type> consumerTypes = null;
                FindCandidates(ServiceConsumersFolder, ServiceConsumerTypeName, ref consumerTypes);
                // Context managers are searched for only when at least one consumer was found.
                if (consumerTypes != null && consumerTypes.Count > 0)
                {
                    List<Type> mContextManagerTypes = null;
                    FindCandidates(ServiceConsumersFolder, ServiceContextManagerTypeName, ref mContextManagerTypes);
                    if (mContextManagerTypes != null)
                    {
                        // Managers are created first; a generic manager creates its consumer in
                        // its constructor, and CreateServiceConsumer then reuses that instance.
                        mContextManagerTypes.ForEach(HDServiceContextManager.CreateContextManager);
                    }
                    consumerTypes.ForEach(HDServiceConsumer.CreateServiceConsumer);
                }

                // load provider
                if (loadProviders)
                {
                    // Passing the static list by ref makes each load append to it, so a repeat
                    // load lists provider types again, while the processed-type lists keep menus
                    // from being duplicated.
                    FindCandidates(ServiceProvidersFolder, ServiceProviderTypeName, ref mServiceProviderTypes);
                    CreateMenuStructure();
                }
            }
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(HandleAssemblyResolve);
            }
        }

        public static void CreateMenuStructure()
        {
            if (mServiceProviderTypes != null && mServiceProviderTypes.Count > 0)
            {
                foreach (Type providerType in mServiceProviderTypes)
                {
                    HDServiceTag hdServiceTag = HDServiceTag.GetHDServiceTag(providerType);
                    if (hdServiceTag != null)
                    {
                        string[] serviceTypes = hdServiceTag.ServiceTypes;
                        // A provider whose tag lists no service types gets no menus.
                        if (serviceTypes.Length > 0)
                        {
                            List<string> processedTypes;
                            if (!mProcessedServiceTypesByProviderType.TryGetValue(providerType, out processedTypes) || processedTypes == null)
                            {
                                processedTypes = new List<string>();
                                mProcessedServiceTypesByProviderType[providerType] = processedTypes;
                            }
                            
                            string humanReadableName = hdServiceTag.HumanReadableName;
                            ModuleFlags[] modules = GetLicenseModules(hdServiceTag.LicenseModuleNames);
                            
                            foreach (string serviceType in serviceTypes)
                            {
                                // BinarySearch needs the list sorted, which the insert at ~index
                                // keeps: with ["A","C"], searching "B" returns -2, ~(-2) is 1, and
                                // "B" goes between them.
                                int index = processedTypes.BinarySearch(serviceType);
                                if (index < 0)
                                {
                                    IHDServiceContextManager contextManager = HDServiceContextManager.GetContextManagerByServiceType(serviceType);
                                    if (contextManager != null)
                                    {
                                        // For service type "Export" and name "Demo" this gives
                                        // "Export_Demo".
                                        string actionIdentifier = string.Format("{0}_{1}", serviceType, humanReadableName);
                                        TalvoNix.SecurityServices.Action[] actions = contextManager.CreateMenu(serviceType, actionIdentifier, humanReadableName, modules);
                                        if (actions != null)
                                        {
                                            foreach (TalvoNix.SecurityServices.Action action in actions)
                                            {
                                                mMenuInfoByActionID[action.FullIdentifier] = new MenuInfo(action.FullIdentifier, action.TypeOfConsumer, serviceType, providerType, contextManager.GetType(), modules);
                                                action.ExecuteHandler += HandleMenu;
                                            }
                                            // Marked as processed only when CreateMenu returned
                                            // actions; a null result leaves the service type to be
                                            // tried again on the next call.
                                            processedTypes.Insert(~index, serviceType);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public static Dictionary<string, MenuInfo> AllMenuInfo
        {
            get { return mMenuInfoByActionID; }
        }

        /// <summary>
        /// Adds ribbon items for each stored menu info, finding before adding so repeated calls do
        /// not duplicate groups or buttons. Consumers whose type is named frmMainDialog are
        /// skipped.
        /// </summary>
        public static void LoadRibbonWithPlugins()
        {
            RibbonPageInfo rpAction = null;
            RibbonGroupInfo grpDataSrouce = null;
            RibbonActionInfo rbSrcDB = null;
            RibbonActionInfo rbDataSrc = null;

            Type consumerType = null;
            string actionID = string.Empty;
            string rbCaption = string.Empty;

            foreach (var t in AllMenuInfo)
            {
                consumerType = t.Value.TypeOfConsumer;
                actionID = t.Key.ToString();
                // Keeps the text after the last '|': "Main|Export_Demo" becomes "Export_Demo", and
                // without a '|' LastIndexOf gives -1 so the whole string is kept.
                actionID = actionID.Substring(actionID.LastIndexOf("|") + 1);
                rbCaption = t.Value.ServiceType;

                if (consumerType.Name != "frmMainDialog")
                {
                    // Prefers the page rpAction2 and falls back to rpAction as the home for a new
                    // group.
                    rpAction = RibbonUtil.FindPage(consumerType, "rpAction2");
                    if (rpAction == null)
                        rpAction = RibbonUtil.FindPage(consumerType, "rpAction");

                    grpDataSrouce = RibbonUtil.FindGroup(consumerType, "grpDataSource");
                    if (grpDataSrouce == null)
                        grpDataSrouce = RibbonUtil.AddGroup(
                            rpAction,
                            "grpDataSource",
                            null,
                            GroupLayoutOption.Priority1);

                    // One drop-down button per service type, captioned with the service type; each
                    // action becomes a sub-item under it.
                    rbDataSrc = RibbonUtil.FindButton(consumerType, rbCaption);
                    if (rbDataSrc == null)
                        rbDataSrc = RibbonUtil.AddButton(
                                grpDataSrouce,
                                rbCaption,
                                rbCaption,
                                null,
                                IconSize.Size24X24,
                                null,
                                ControlType.DropDown,
                                true,
                                false);

                    rbSrcDB = RibbonUtil.FindButton(consumerType, actionID);

                    if (rbSrcDB == null)
                        RibbonUtil.AddSubItem(
                            rbDataSrc,
                            actionID,
                            actionID,
                            null,                            
                            null,                            
                            true,
                            false);
                }
            }
        }

        #region Private

        /// <summary>
        /// Fills candidates with matching types from every DLL in dirPath and its subdirectories; a
        /// missing directory leaves candidates as it was, possibly null. Only assemblies carrying
        /// an HDServiceTag are scanned, and interfaces are matched by simple name. A file that
        /// fails to load or to list its types is logged and skipped.
        /// </summary>
        private static void FindCandidates(string dirPath, string interfaceName, ref List<Type> candidates)
        {
            if (Directory.Exists(dirPath))
            {
                if (candidates == null)
                {
                    candidates = new List<Type>();
                }
                foreach (string file in Directory.GetFiles(dirPath, "*.dll"))
                {
                    try
                    {
                        Assembly assembly = Assembly.LoadFrom(file);
                        if (assembly != null && HDServiceTag.HasHDServiceTag(assembly))
                        {
                            foreach (Type type in assembly.GetTypes())
                            {
                                if (type.IsPublic && !type.IsAbstract && type.GetInterface(interfaceName) != null)
                                {
                                    // Every match is also registered with WorkRequest as a plugin
                                    // type.
                                    TalvoNix.NetworkServices.Common.WorkRequest.RegisterPluginType(type);
                                    candidates.Add(type);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogManager.Log(ex);
                    }
                }
                foreach (string directory in Directory.GetDirectories(dirPath))
                {
                    FindCandidates(directory, interfaceName, ref candidates);
                }
            }
        }

        /// <summary>
        /// Each entry is a '|'-separated list of flag names OR'd together, so two valid names give
        /// their combined flag; names that do not parse are ignored, and entries that come to zero
        /// are dropped. Returns null rather than an empty array when nothing remains.
        /// </summary>
        private static ModuleFlags[] GetLicenseModules(string[] licenseModuleNames)
        {
            List<ModuleFlags> list = new List<ModuleFlags>();
            foreach (string licenseModule in licenseModuleNames)
            {
                ModuleFlags value = 0;
                string[] licenseItems = licenseModule.Split(new char[] { '|' });
                foreach (string item in licenseItems)
                {
                    ModuleFlags tagValue;
                    if (Enum.TryParse<ModuleFlags>(item, out tagValue))
                    {
                        value |= tagValue;
                    }
                }
                if (value != 0)
                {
                    list.Add(value);
                }
            }
            if (list.Count > 0)
            {
                return list.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Answers any failed resolution with the assembly containing this loader, whatever was
        /// asked for.
        /// </summary>
        private static Assembly HandleAssemblyResolve(object sender, ResolveEventArgs args)
        {
            return Assembly.GetExecutingAssembly();
        }

        /// <summary>
        /// Runs when a plugin menu action fires; it does nothing unless the action's MenuInfo,
        /// service type, provider and context manager are all available.
        /// </summary>
        private static void HandleMenu(object sender, ActionEventArgs args)
        {
            MenuInfo menuInfo;
            if (mMenuInfoByActionID.TryGetValue(args.Action.FullIdentifier, out menuInfo) && menuInfo != null)
            {
                string serviceType = menuInfo.ServiceType;
                if (!string.IsNullOrEmpty(serviceType))
                {
                    IHDServiceProvider provider = GetServiceProvider(menuInfo.ProviderType);
                    IHDServiceContextManager contextManager = HDServiceContextManager.GetContextManagerByType(menuInfo.ContextManagerType);
                    if (contextManager != null && provider != null)
                    {
                        ModuleFlags[] modules = menuInfo.Modules;
                        
                        ModuleFlags checkedFlags = 0;
                        try
                        {
                            string message;
                            // If the modules cannot be checked out, the user sees the error and
                            // the service is not requested.
                            if (!SecurityManager.Instance.CheckOut(out message, modules))
                            {
                                // Ampersands are doubled so the provider name shows them literally
                                // rather than as mnemonics.
                                string providerName = provider.HumanReadableName == null ? string.Empty : provider.HumanReadableName.Replace("&", "&&");
                                TalvoNix.UserInterface.ErrorHandler.Instance.ShowError(
                                    TalvoNix.UserInterface.UIContent.Attention,
                                    string.Format(TalvoNix.UserInterface.UIContent.LicenseNotAvailable, providerName),
                                    message);
                            }
                            else
                            {
                                // checkedFlags is filled only after a successful checkout, so the
                                // finally checks in only then; with null modules nothing is
                                // checked in.
                                if (modules != null)
                                {
                                    foreach (ModuleFlags module in modules)
                                    {
                                        // Several entries are combined into one value, which is
                                        // checked in with a single call.
                                        checkedFlags |= module;
                                    }
                                }
                                contextManager.RequestService(serviceType, provider, args);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors from the service are logged through the context manager
                            // instead of reaching the menu.
                            contextManager.Log(ex);
                        }
                        finally
                        {
                            if (checkedFlags != 0)
                            {
                                SecurityManager.Instance.CheckIn(checkedFlags);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates one provider per type and caches it, including a null result when the type is
        /// not an IHDServiceProvider, which HandleMenu then skips.
        /// </summary>
        private static IHDServiceProvider GetServiceProvider(Type type)
        {
            IHDServiceProvider provider;
            if (!mServiceProvidersByType.TryGetValue(type, out provider))
            {
                mServiceProvidersByType[type] = provider = Activator.CreateInstance(type) as IHDServiceProvider;
            }
            return provider;
        }
        #endregion // Private
    }
}
