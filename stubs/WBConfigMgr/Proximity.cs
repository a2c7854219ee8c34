// Stand-in for the native configuration manager and CAD kernel (host), not the product's code:
// proximity detection between the bodies of a configuration.
using System;
using System.Collections.Generic;
using System.Linq;
using Melmedex.Common.Interop.AnsCoreObjects;

namespace Melmedex.Common.Interop.WBConfigMgr
{
    public class AnsProximityPair : IAnsProximityPair
    {
        public uint FirstBodyReferenceId { get; internal set; }
        public uint SecondBodyReferenceId { get; internal set; }
        public double Distance { get; internal set; }
    }

    public partial class WBConfiguration
    {
        /// <summary>
        /// The pairs of the components' bodies, leaving out suppressed components and bodies,
        /// whose boxes lie within percentDistance percent of the diagonal of the bodies' joint
        /// box; distMax and distMin become the largest and smallest distance found.
        /// </summary>
        public IAnsColl<IAnsProximityPair> DetectProximity2(AnsProximityDetectionSettings settings, WBConfigurationComponentColl components,
            AnsUINTColl suppressedComponentIds, AnsUINTColl suppressedBodyReferenceIds, double percentDistance, ref double distMax, ref double distMin)
        {
            var bodies = components.Items.Cast<WBConfigurationComponent>().SelectMany(c => c.SelfAndDescendants)
                .Where(c => c.PmPart != null && !suppressedComponentIds.Items.Contains(c.Id) && !suppressedBodyReferenceIds.Items.Contains(c.PmPart.Body.BodyCell.RefId))
                .Select(c => Tuple.Create(c.PmPart.Body.BodyCell.RefId, PlacedCorners(c).ToList())).ToList();
            var pairs = new AnsColl<IAnsProximityPair>();
            if (bodies.Count == 0)
            {
                return pairs;
            }
            var all = bodies.SelectMany(b => b.Item2).ToList();
            var limit = percentDistance / 100 * Distance(Corner(all, Enumerable.Min), Corner(all, Enumerable.Max));
            for (var i = 0; i < bodies.Count; i++)
            {
                for (var j = i + 1; j < bodies.Count; j++)
                {
                    var gap = Gap(bodies[i].Item2, bodies[j].Item2);
                    if (gap <= limit)
                    {
                        pairs.Add(new AnsProximityPair { FirstBodyReferenceId = bodies[i].Item1, SecondBodyReferenceId = bodies[j].Item1, Distance = gap });
                    }
                }
            }
            if (pairs.Count > 0)
            {
                distMax = pairs.Items.Max(p => p.Distance);
                distMin = pairs.Items.Min(p => p.Distance);
            }
            return pairs;
        }

        private static double[] Corner(List<double[]> points, Func<IEnumerable<double>, double> pick) =>
            Enumerable.Range(0, 3).Select(a => pick(points.Select(p => p[a]))).ToArray();

        private static double Distance(double[] p, double[] q) => Math.Sqrt(Enumerable.Range(0, 3).Sum(a => (p[a] - q[a]) * (p[a] - q[a])));

        /// <summary>The shortest distance between the boxes around two point sets.</summary>
        private static double Gap(List<double[]> first, List<double[]> second)
        {
            double[] min1 = Corner(first, Enumerable.Min), max1 = Corner(first, Enumerable.Max);
            double[] min2 = Corner(second, Enumerable.Min), max2 = Corner(second, Enumerable.Max);
            return Math.Sqrt(Enumerable.Range(0, 3).Select(a => Math.Max(0, Math.Max(min1[a] - max2[a], min2[a] - max1[a]))).Sum(d => d * d));
        }
    }
}
