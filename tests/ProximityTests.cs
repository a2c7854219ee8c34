/*
 * Runs proximity detection on the two-box model and checks which body pairs are found and which
 * distances are reported. Each Detect call builds its own manager, so the cases share no state.
 */
using System.Collections.Generic;
using System.Linq;
using Melmedex.Study.Core.AnsCoreObjects.Contracts;
using Melmedex.Study.Core.AnsCoreObjects.Logic;
using Xunit;

namespace Melmedex.Study.Core.CfgMgmt.Logic.Tests
{
    /// <summary>
    /// Proximity. The boxes are 4 apart; their joint box's diagonal is 7.
    /// </summary>
    public class ProximityTests
    {
        private class OtherSettings : IManageProximityDetectionSettings
        {
        }

        private static ICollection<IManageProximityPair> Detect(IManageProximityDetectionSettings settings, double percent, bool suppressFirstBody, out double distMax, out double distMin)
        {
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out var root);
            var bodyIds = configuration.GetRootSelectionSets(false, root.Id).Single().References.Select(r => (uint)r.Id).ToList();
            // Both distances start at -1, so a run that finds nothing leaves them at -1.
            distMax = distMin = -1;
            // With suppressFirstBody the first body's id goes into the second list, and the tests
            // expect no pair then.
            var pairs = new ProximityDetectorWrapper().DetectProximity(settings, configuration, new[] { root }, new List<uint>(),
                bodyIds.Take(suppressFirstBody ? 1 : 0).ToList(), percent, ref distMax, ref distMin);
            // Every pair must name the two bodies in model order, first body then second.
            Assert.All(pairs, p => Assert.Equal(bodyIds, new[] { p.FirstBodyReferenceId, p.SecondBodyReferenceId }));
            return pairs;
        }

        [Fact]
        public void BodiesWithinThePercentOfTheDiagonalArePaired()
        {
            // 60 percent of the diagonal 7 is 4.2, which covers the gap of 4, so the boxes pair;
            // distances are compared to 9 decimal places.
            var pair = Assert.Single(Detect(new ProximityDetectionSettingsManager(), 60, false, out var distMax, out var distMin));

            Assert.Equal(4, pair.Distance, 9);
            Assert.Equal(4, distMax, 9);
            Assert.Equal(4, distMin, 9);
        }

        [Fact]
        public void FarSuppressedOrUnknownSettingsGiveNoPairsAndKeepTheDistances()
        {
            // 50 percent gives 3.5, less than the gap of 4, so there is no pair and distMax stays
            // -1.
            Assert.Empty(Detect(new ProximityDetectionSettingsManager(), 50, false, out var distMax, out _));
            Assert.Equal(-1, distMax);
            Assert.Empty(Detect(new ProximityDetectionSettingsManager(), 60, true, out _, out _));
            // A settings object other than ProximityDetectionSettingsManager gives no pairs and
            // leaves distMax at -1.
            Assert.Empty(Detect(new OtherSettings(), 60, false, out distMax, out _));
            Assert.Equal(-1, distMax);
        }
    }
}
