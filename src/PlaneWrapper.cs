using Melmedex.Libraries.MathObjects;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Common.Interop.WBConfigMgr;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    /// <summary>
    /// Read-only view of an interop plane. Name, origin and normal are fetched from the raw plane
    /// on every access.
    /// </summary>
    public class PlaneWrapper : IPlane
    {
        /// <summary>
        /// Wrapper PlaneWrapper constructor.
        /// </summary>
        /// <param name="cmPlane"> The ICMPlane object we are wrapping.</param>
        public PlaneWrapper(ICMPlane cmPlane)
        {
            this.RawPlane = cmPlane;
        }

        /// <summary>
        /// Property for Plane name.
        /// </summary>
        public string Name
        {
            get { return this.RawPlane.DisplayName; }
        }

        /// <summary>
        /// Property for Plane origin.
        /// </summary>
        public Point3D Origin
        {
            // Each read builds a new Point3D from the plane's current xyz values.
            get { return new Point3D(this.RawPlane.Origin.xyz); }
        }

        /// <summary>
        /// Property for Plane normal.
        /// </summary>
        public Vector3D Normal
        {
            // Each read builds a new Vector3D from the plane's current normal.
            get { return new Vector3D(this.RawPlane.Normal.xyz); }
        }

        /// <summary>
        /// Property for Raw plane.
        /// </summary>
        public ICMPlane RawPlane { get; private set; }
    }
}
