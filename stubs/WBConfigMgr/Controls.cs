// Stand-in for the native configuration manager and CAD kernel (host), not the product's code:
// configure controls (suppress and move-rotate) of a configuration.
using System.Collections.Generic;
using System.Linq;
using Melmedex.Common.Interop.AnsCoreObjects;
using Melmedex.Study.Core.CfgMgmt.Contracts.Enums;

namespace Melmedex.Common.Interop.WBConfigMgr
{
    public interface IWBConfigureControl
    {
        int ID { get; }
        int IsSuppressed { get; set; }
    }

    public interface IWBSuppressComponent
    {
        IWBConfigurationComponent ConfigurationComponent { get; set; }
    }

    public class WBSuppressComponent : IWBSuppressComponent
    {
        public IWBConfigurationComponent ConfigurationComponent { get; set; }
    }

    public interface IWBSuppressComponentColl : IAnsColl<IWBSuppressComponent>
    {
    }

    public class WBSuppressComponentColl : AnsColl<IWBSuppressComponent>, IWBSuppressComponentColl
    {
    }

    public interface IWBSuppressControl : IWBConfigureControl
    {
        IWBSuppressComponentColl Components { get; set; }
    }

    public interface IWBMoveRotateComponent
    {
        IWBConfigurationComponent ConfigurationComponent { get; set; }
        IAnsTransform Transform { get; set; }
    }

    public class WBMoveRotateComponent : IWBMoveRotateComponent
    {
        public IWBConfigurationComponent ConfigurationComponent { get; set; }
        public IAnsTransform Transform { get; set; }
    }

    public class WBMoveRotateComponentColl : AnsColl<IWBMoveRotateComponent>
    {
    }

    public interface IWBMoveRotateControl : IWBConfigureControl
    {
        WBMoveRotateComponentColl Components { get; set; }
    }

    public interface IWBConfigureControlMgr
    {
        int ControlCount { get; }
        void Update();
        void ActivateControlByID(int id);
        IWBConfigureControl GetControlByID(int id);
        IWBConfigureControl CreateControl(ControlType controlType);
        void RemoveControlByID(int id);
    }

    /// <summary>A control; when active and not suppressed, an update applies it.</summary>
    public abstract class WBConfigureControl : IWBConfigureControl
    {
        public int ID { get; internal set; }

        public int IsSuppressed { get; set; }

        internal abstract void Apply();
    }

    /// <summary>Suppresses its components.</summary>
    public class WBSuppressControl : WBConfigureControl, IWBSuppressControl
    {
        public IWBSuppressComponentColl Components { get; set; } = new WBSuppressComponentColl();

        internal override void Apply()
        {
            for (uint i = 1; i <= Components.Count; i++)
            {
                Components[i].ConfigurationComponent.IsSuppressed = 1;
            }
        }
    }

    /// <summary>Gives its components their transforms.</summary>
    public class WBMoveRotateControl : WBConfigureControl, IWBMoveRotateControl
    {
        public WBMoveRotateComponentColl Components { get; set; } = new WBMoveRotateComponentColl();

        internal override void Apply()
        {
            foreach (var component in Components.Items)
            {
                ((WBConfigurationComponent)component.ConfigurationComponent).Matrix = (double[])component.Transform.Matrix.Clone();
            }
        }
    }

    /// <summary>A configuration's controls, by id, and which of them are active.</summary>
    public class WBConfigureControlMgr : IWBConfigureControlMgr
    {
        private readonly WBConfiguration _configuration;
        private readonly List<WBConfigureControl> _controls = new List<WBConfigureControl>();
        private readonly HashSet<int> _active = new HashSet<int>();

        internal WBConfigureControlMgr(WBConfiguration configuration)
        {
            _configuration = configuration;
        }

        public int ControlCount => _controls.Count;

        /// <summary>Applies the active controls that are not suppressed.</summary>
        public void Update()
        {
            foreach (var control in _controls.Where(c => _active.Contains(c.ID) && c.IsSuppressed == 0))
            {
                control.Apply();
            }
        }

        public void ActivateControlByID(int id)
        {
            _active.Add(id);
        }

        public IWBConfigureControl GetControlByID(int id) => _controls.FirstOrDefault(c => c.ID == id);

        public IWBConfigureControl CreateControl(ControlType controlType)
        {
            WBConfigureControl control = controlType == ControlType.Suppress ? new WBSuppressControl() : new WBMoveRotateControl();
            control.ID = (int)_configuration.Manager.PartManager.NextId();
            _controls.Add(control);
            return control;
        }

        public void RemoveControlByID(int id)
        {
            _controls.RemoveAll(c => c.ID == id);
            _active.Remove(id);
        }
    }

    public partial class WBConfiguration
    {
        private WBConfigureControlMgr _controlManager;

        public IWBConfigureControlMgr ControlManager => _controlManager ?? (_controlManager = new WBConfigureControlMgr(this));
    }
}
