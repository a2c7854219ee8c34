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
        public IAnsTransform Transform { get; set; } = AnsTransform.Identity;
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

        /// <summary>Applies the control, first recording in <paramref name="before"/> the state of each component it touches.</summary>
        internal abstract void Apply(StatesBeforeControls before);
    }

    /// <summary>The suppression and transform of each component that a control touched, from before any control.</summary>
    public class StatesBeforeControls : Dictionary<WBConfigurationComponent, (int IsSuppressed, double[] Matrix)>
    {
        /// <summary>The component to change, its state recorded first; null when none was set.</summary>
        internal WBConfigurationComponent Touch(IWBConfigurationComponent component)
        {
            var touched = component as WBConfigurationComponent;
            if (touched != null && !ContainsKey(touched))
            {
                Add(touched, (touched.IsSuppressed, touched.Matrix));
            }
            return touched;
        }

        /// <summary>Gives every touched component its recorded state back and forgets it.</summary>
        internal void Restore()
        {
            foreach (var state in this)
            {
                state.Key.IsSuppressed = state.Value.IsSuppressed;
                state.Key.Matrix = state.Value.Matrix;
            }
            Clear();
        }
    }

    /// <summary>Suppresses its components.</summary>
    public class WBSuppressControl : WBConfigureControl, IWBSuppressControl
    {
        public IWBSuppressComponentColl Components { get; set; } = new WBSuppressComponentColl();

        internal override void Apply(StatesBeforeControls before)
        {
            for (uint i = 1; i <= Components.Count; i++)
            {
                var component = before.Touch(Components[i].ConfigurationComponent);
                if (component != null)
                {
                    component.IsSuppressed = 1;
                }
            }
        }
    }

    /// <summary>Gives its components their transforms.</summary>
    public class WBMoveRotateControl : WBConfigureControl, IWBMoveRotateControl
    {
        public WBMoveRotateComponentColl Components { get; set; } = new WBMoveRotateComponentColl();

        internal override void Apply(StatesBeforeControls before)
        {
            foreach (var moveRotate in Components.Items)
            {
                var component = before.Touch(moveRotate.ConfigurationComponent);
                if (component != null)
                {
                    component.Matrix = (double[])moveRotate.Transform.Matrix.Clone();
                }
            }
        }
    }

    /// <summary>A configuration's controls, by id, and which of them are active.</summary>
    public class WBConfigureControlMgr : IWBConfigureControlMgr
    {
        private readonly WBConfiguration _configuration;
        private readonly List<WBConfigureControl> _controls = new List<WBConfigureControl>();
        private readonly HashSet<int> _active = new HashSet<int>();
        private readonly StatesBeforeControls _before = new StatesBeforeControls();

        internal WBConfigureControlMgr(WBConfiguration configuration)
        {
            _configuration = configuration;
        }

        public int ControlCount => _controls.Count;

        /// <summary>Restores what controls touched, then applies the active controls that are not suppressed.</summary>
        public void Update()
        {
            _before.Restore();
            foreach (var control in _controls.Where(c => _active.Contains(c.ID) && c.IsSuppressed == 0))
            {
                control.Apply(_before);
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
