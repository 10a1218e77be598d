// Stand-in for the VSTO 4 runtime (Microsoft.Office.Tools, Microsoft.Office.Tools.Outlook,
// Microsoft.Office.Tools.Ribbon, Microsoft.VisualStudio.Tools.Applications.Runtime): the add-in
// base class with the members ThisAddIn overrides and calls, and the factory the host hands to it.
// The host starts the add-in with Load() and stops it with Unload(), which call the overridable
// members in VSTO's order.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Microsoft.Office.Tools
{
    public interface Factory
    {
        CustomTaskPaneCollection CreateCustomTaskPaneCollection(IServiceProvider serviceProvider, object hostItemProvider, string primaryCookie, string identifier, object containerComponent);
    }

    /// <summary>The add-in's task panes; this add-in shows none.</summary>
    public sealed class CustomTaskPaneCollection : IDisposable, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void Dispose()
        {
        }
    }

    public interface ICachedDataProvider
    {
        bool IsCacheInitialized { get; }
        void FillCachedData(object dataHostComponent);
        void StartCaching(object dataHostComponent, string memberName);
        void StopCaching(object dataHostComponent, string memberName);
        bool IsCached(object dataHostComponent, string memberName);
        bool NeedsFill(object dataHostComponent, string memberName);
    }
}

namespace Microsoft.Office.Tools.Outlook
{
    using Microsoft.Office.Core;

    public interface Factory : Microsoft.Office.Tools.Factory
    {
    }

    /// <summary>Host: the factory handed to the add-in's constructor.</summary>
    public sealed class AddInFactory : Factory
    {
        public CustomTaskPaneCollection CreateCustomTaskPaneCollection(IServiceProvider serviceProvider, object hostItemProvider, string primaryCookie, string identifier, object containerComponent)
        {
            return new CustomTaskPaneCollection();
        }
    }

    /// <summary>
    /// The add-in's base. The host makes the add-in with (factory, the OutlookApplication as service
    /// provider), calls Load() at start and Unload() at exit.
    /// </summary>
    public abstract class OutlookAddInBase : ISupportInitialize
    {
        readonly IServiceProvider _serviceProvider;

        protected OutlookAddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            _serviceProvider = serviceProvider;
        }

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        /// <summary>What the add-in answered to the request for IRibbonExtensibility: the host builds the ribbon from it.</summary>
        public IRibbonExtensibility RibbonExtensibility { get; private set; }

        /// <summary>
        /// Host: starts the add-in as VSTO does: RequestService(IRibbonExtensibility),
        /// RequestComAddInAutomationService() (its object goes to Application.COMAddIns under the
        /// add-in's assembly name), Initialize(), InitializeDataBindings(), FinishInitialization()
        /// (which raises Startup).
        /// </summary>
        public void Load()
        {
            RibbonExtensibility = RequestService(typeof(IRibbonExtensibility).GUID) as IRibbonExtensibility;
            COMAddIns addIns = GetHostItem<Microsoft.Office.Interop.Outlook.Application>(typeof(Microsoft.Office.Interop.Outlook.Application), "Application").COMAddIns;
            addIns.Add(new COMAddIn { ProgId = GetType().Assembly.GetName().Name, Connect = true, Object = RequestComAddInAutomationService() });
            Initialize();
            InitializeDataBindings();
            FinishInitialization();
        }

        /// <summary>Host: stops the add-in (OnShutdown raises Shutdown).</summary>
        public void Unload()
        {
            OnShutdown();
        }

        protected virtual object RequestService(Guid serviceGuid)
        {
            return null;
        }

        protected virtual object RequestComAddInAutomationService()
        {
            return null;
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void InitializeDataBindings()
        {
        }

        protected virtual void FinishInitialization()
        {
        }

        protected virtual void OnStartup()
        {
            if (Startup != null)
                Startup(this, EventArgs.Empty);
        }

        protected virtual void OnShutdown()
        {
            if (Shutdown != null)
                Shutdown(this, EventArgs.Empty);
        }

        /// <summary>The host object of the type, from the service provider.</summary>
        protected T GetHostItem<T>(Type type, string primaryCookie)
        {
            return (T)_serviceProvider.GetService(type);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    /// <summary>The base of the designer's ribbon collection: one collection per window.</summary>
    public abstract class RibbonCollectionBase
    {
        readonly Dictionary<object, RibbonCollectionBase> _byWindow = new Dictionary<object, RibbonCollectionBase>();

        protected T GetRibbonContextCollection<T>(object context) where T : RibbonCollectionBase
        {
            RibbonCollectionBase collection;
            if (!_byWindow.TryGetValue(context, out collection))
                _byWindow[context] = collection = (T)Activator.CreateInstance(typeof(T), true);
            return (T)collection;
        }
    }
}

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index)
        {
            Index = index;
        }

        public int Index { get; }
    }
}
