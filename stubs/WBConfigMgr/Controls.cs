// Stand-in for the native configuration manager and CAD kernel (host), not the product's code:
// configure controls (suppress and move-rotate) of a configuration.
using System;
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

    public partial class WBConfiguration
    {
        public IWBConfigureControlMgr ControlManager => throw new NotImplementedException();
    }
}
