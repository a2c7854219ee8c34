// Stand-in for the native configuration manager and CAD kernel (host), not the product's code:
// the kernel's dispatch, which edits primitive bodies.
using System.Linq;
using Melmedex.Common.Interop.DSPartMgr;

namespace Melmedex.Common.Interop.WBKernel
{
    public interface IWBKernelDispatch
    {
        void UpdateBoxPrimitive(IPmPartMgr partMgr, uint bodyReferenceId, double[] minCoords, double[] maxCoords);
    }

    public class WBKernelDispatch : IWBKernelDispatch
    {
        /// <summary>Gives the box body with this reference id new corners.</summary>
        public void UpdateBoxPrimitive(IPmPartMgr partMgr, uint bodyReferenceId, double[] minCoords, double[] maxCoords)
        {
            var body = ((PmPartMgr)partMgr).Parts.Select(p => p.Body).First(b => b.BodyCell.RefId == bodyReferenceId);
            body.Min = (double[])minCoords.Clone();
            body.Max = (double[])maxCoords.Clone();
        }
    }
}
