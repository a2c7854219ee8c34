/*
 * Adapts an interop ICMSelectionSet to ISelectionSetAttribute. The set's name is fixed when the
 * wrapper is built. Its references are resolved on demand through the injected reference manager,
 * each as a body entity.
 */
using System.Collections.Generic;
using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    /// <inheritdoc cref="ISelectionSetAttribute" />
    public class SelectionSetAttributeWrapper : ISelectionSetAttribute
    {
        private readonly IWrapReferenceManager _referenceManager;

        public SelectionSetAttributeWrapper(ICMSelectionSet cmSelectionSet, IWrapReferenceManager referenceManager)
        {
            _referenceManager = referenceManager;
            CmSelectionSet = cmSelectionSet;
            // The name is copied once at construction, so a later change to CmSelectionSet.Name is
            // not reflected here.
            Name = cmSelectionSet.Name;
        }

        /// <inheritdoc cref="ISelectionSetAttribute.References"/>
        public ICollection<IWrapReference> References
        {
            get
            {
                // A new list is built on each get. Each 1-based interop item's GeomReferenceId is
                // looked up as EntityType.EntityBody, so an empty interop collection yields an
                // empty list.
                var anReferenceColl = CmSelectionSet.References;
                var references = new List<IWrapReference>();

                for (uint i = 1; i <= anReferenceColl.Count; i++)
                {
                    references.Add(_referenceManager.GetReference(EntityType.EntityBody,
                        anReferenceColl[i].GeomReferenceId));
                }

                return references;
            }
        }
	 
        /// <inheritdoc cref="ISelectionSetAttribute.Name"/>
        public string Name { get; private set; }

        public ICMSelectionSet CmSelectionSet { get; private set; }
    }
}
