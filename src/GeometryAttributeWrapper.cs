/*
 * Wraps an ICMAttribute for IGeometryAttribute. Its scalar, string and XML values are forwarded
 * from the raw attribute. Its geometry reference is resolved through the owning configuration's
 * reference manager. A topology id can be resolved only when the wrapper was built with a
 * component.
 */
using System.Collections.Generic;

using Melmedex.Common.Interop.AnsCoreObjects;
using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    public class GeometryAttributeWrapper : IGeometryAttribute
    {
        #region Fields
        IConfiguration _configuration;
        private IConfigurationComponent _component;

        #endregion

        #region Constructor
        /// <summary>
        /// Property Constructor
        /// </summary>
        public GeometryAttributeWrapper(IConfiguration configuration, ICMAttribute cmAttribute)
        {
            _configuration = configuration;
            // Without a component, Reference can resolve only an explicit geometry reference id
            // and returns null for attributes known only by topology id.
            _component = null;
            RawAttribute = cmAttribute;
        }

        public GeometryAttributeWrapper(IConfiguration configuration, IConfigurationComponent component, ICMAttribute cmAttribute)
        {
            _configuration = configuration;
            _component = component;
            RawAttribute = cmAttribute;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets raw attribute 
        /// </summary>
        public ICMAttribute RawAttribute { get; private set; }

        /// <summary>
        /// Gets attribute's name
        /// </summary>
        public string Name
        {
            get
            {
                return RawAttribute.Name;
            }
        }

        /// <summary>
        /// Gets atrribute's type.
        /// </summary>
        public AttributeTypes Type
        {
            get
            {
                return RawAttribute.Type;
            }
        }

        /// <summary>
        /// Gets XML String.
        /// </summary>
        public string XMLString
        {
            get
            {
                return RawAttribute.XMLString;
            }
        }

        /// <summary>
        /// Gets string.
        /// </summary>
        public string String
        {
            get
            {
                return RawAttribute.String;
            }
        }

        /// <summary>
        /// Gets double.
        /// </summary>
        public double Double
        {
            get
            {
                return RawAttribute.Double;
            }
        }

        /// <summary>
        /// Gets integer.
        /// </summary>
        public int Integer
        {
            get
            {
                return RawAttribute.Integer;
            }
        }


        /// <summary>
        /// Gets double collection.
        /// </summary>
        public ICollection<double> DoubleColl
        {
            get
            {
                // The raw double collection is 1-based and copied into a new list on each read.
                IAnsDoubleColl wrappedCollection = RawAttribute.DoubleColl;
                ICollection<double> collection = new List<double>();
                for (uint i = 1; i <= wrappedCollection.Count; i++)
                {
                    collection.Add(wrappedCollection[i]);
                }
                return collection;
            }
        }

        public IWrapGeometryReference Reference
        {
            get
            {
                // An explicit geometry reference id is tried first. Next, a topology id is mapped
                // through the component's part. Otherwise the result is null. The as cast also
                // yields null if the found reference is not a geometry reference.
                if (RawAttribute.Reference != null && RawAttribute.Reference.GeomReferenceId != 0)
                {
                    return _configuration.ReferenceManager.GetReference(EntityType.Geometry, RawAttribute.Reference.GeomReferenceId) as IWrapGeometryReference;
                }
                else if (RawAttribute.TopoId != 0 && _component != null)
                {
                    // The part turns the topology id into a reference id, which is then looked up
                    // like an explicit one.
                    uint referenceId = _component.Part.GetReferenceId(RawAttribute.TopoId);
                    return _configuration.ReferenceManager.GetReference(EntityType.Geometry, referenceId) as IWrapGeometryReference;
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion
    }
}
