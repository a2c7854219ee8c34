using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using System;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    public class ParameterWrapper : IParameter
    {
        private readonly uint _configurationId;

        /// <summary>
        /// The configuration id is kept here because the interop parameter does not expose it.
        /// </summary>
        public ParameterWrapper(IWBCMParameter parameter, uint configurationId)
        {
            this._configurationId = configurationId;
            Parameter = parameter;
        }

        /// <summary>
        /// Interop object.
        /// </summary>
        public IWBCMParameter Parameter { get; private set; }

        /// <summary>
        /// The Value property of IWBCMParameter.
        /// </summary>
        public object Value
        {
            get
            {
                return Parameter.Value;
            }
            set
            {
                // The value is first set to double.MaxValue, so the second write always differs
                // from the stored value unless value itself is double.MaxValue.
                Parameter.Value = double.MaxValue;
                Parameter.Value = value;
            }
        }

        /// <summary> 
        /// The Name property of IWBCMParameter. 
        /// </summary>
        public string Name
        {
            get
            {
                return Parameter.Name;
            }
        }      

        /// <summary> 
        /// The ConfigComponentId property of IWBCMParameter. 
        /// </summary>
        public uint ConfigurationComponentId
        {
            get
            {
                return Parameter.CfgComponentId;
            }
        }

        /// <summary> Configuration id </summary>
        public uint ConfigurationId
        {
            get
            {
                return this._configurationId;
            }
        }

        /// <summary> 
        /// The AssemblyId property of IWBCMParameter. 
        /// </summary>
        public uint AssemblyId
        {
            get
            {
                return Parameter.AssemblyId;
            }
        }

        /// <summary>
        /// The PartId property of ICMParameter
        /// </summary>
        public uint PartId { get; set; }

        /// <summary>
        /// Wrapper for ICMParameter.IsEditAllowed property.
        /// </summary>
        public int IsEditAllowed
        {
            get
            {
                // Passed through as the interop int, not converted to bool.
                return Parameter.IsEditAllowed;
            }
        }

        /// <summary>
        /// The Type property of IWBCMParameter 
        /// </summary>
        public ParameterType Type
        {
            get
            {
                return Parameter.Type;
            }
        }
    }
}
