/*
 * Checks that controls from a configuration's ControlManager change components only when Update
 * runs, and only while they are active and not suppressed. Each control is created, its component
 * list is set through the getter for its type, it is activated, and then Update applies it.
 * Suppressing or removing a control and calling Update again returns the components to their
 * loaded state.
 */
using System.Collections.Generic;
using System.Linq;
using Melmedex.Libraries.MathObjects;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.CfgMgmt.Contracts.Enums;
using Xunit;

namespace Melmedex.Study.Core.CfgMgmt.Logic.Tests
{
    /// <summary>Suppress and move-rotate controls.</summary>
    public class ControlTests
    {
        /// <summary>
        /// Row-major matrix whose fourth value is the x translation, so it moves a component 10
        /// along x.
        /// </summary>
        private static readonly Transform4x4 MoveTen = new Transform4x4(new double[] { 1, 0, 0, 10, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });

        [Fact]
        public void ActiveControlsSuppressAndMoveTheirComponentsOnUpdate()
        {
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out var root);
            var controls = configuration.ControlManager;
            var suppress = controls.CreateControl(ControlType.Suppress);
            var move = controls.CreateControl(ControlType.MoveRotate);
            Assert.Equal(2, controls.ControlCount);

            var suppressControl = controls.GetControlByIdForSuppressControl(suppress.Id);
            // The second entry has no component set, and Update still runs with it in the list.
            suppressControl.Components = new List<ISuppressComponent> { new SuppressComponent { ConfigurationComponent = TestModel.Part(root, "BoxB") }, new SuppressComponent() };
            Assert.IsType<SuppressComponent>(controls.GetControlByIdForSuppressControl(suppress.Id).Components.First());
            // A MoveRotateComponent with no transform set starts with Values[0] equal to 1. It
            // stays in the list next to the real move.
            var unset = new MoveRotateComponent(manager.ReferenceManager);
            Assert.Equal(1, unset.Transform.Values[0]);
            controls.GetControlByIdForMoveRotateControl(move.Id).Components = new List<IMoveRotateComponent>
            {
                new MoveRotateComponent(manager.ReferenceManager) { ConfigurationComponent = TestModel.Part(root, "BoxA"), Transform = MoveTen }, unset
            };
            controls.ActivateControlById(suppress.Id);
            controls.ActivateControlById(move.Id);
            controls.Update();

            Assert.True(TestModel.Part(root, "BoxB").IsSuppressed);
            Assert.Equal(10, TestModel.Part(root, "BoxA").Transform.Values[3]);
            // The box from (10, 0, 0) to (11, 2, 3) is BoxA's unit width shifted by 10, with the
            // suppressed BoxB left out.
            var box = configuration.GetBoundingBox(1, 1);
            Assert.Equal(new double[] { 10, 0, 0 }, box.GetMinCoord().VectorToArray());
            Assert.Equal(new double[] { 11, 2, 3 }, box.GetMaxCoord().VectorToArray());

            controls.GetControlById(suppress.Id).IsSuppressed = true;
            controls.RemoveControlById(move.Id);
            Assert.Equal(1, controls.ControlCount);
            Assert.Null(controls.GetControlByIdForMoveRotateControl(move.Id));
            // With no control left to apply, Update returns BoxB to unsuppressed and BoxA's
            // translation to 0.
            controls.Update();
            Assert.False(TestModel.Part(root, "BoxB").IsSuppressed);
            Assert.Equal(0, TestModel.Part(root, "BoxA").Transform.Values[3]);
        }

        [Fact]
        public void SuppressedOrInactiveControlsAreNotApplied()
        {
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out var root);
            var controls = configuration.ControlManager;
            var suppressed = controls.CreateControl(ControlType.Suppress);
            var inactive = controls.CreateControl(ControlType.Suppress);
            foreach (var control in new[] { suppressed, inactive })
            {
                controls.GetControlByIdForSuppressControl(control.Id).Components =
                    new List<ISuppressComponent> { new SuppressComponent { ConfigurationComponent = TestModel.Part(root, "BoxA") } };
            }
            // Only the first control is activated, and it is suppressed. The second is never
            // activated, so neither one may suppress BoxA.
            controls.GetControlById(suppressed.Id).IsSuppressed = true;
            controls.ActivateControlById(suppressed.Id);

            controls.Update();

            Assert.False(TestModel.Part(root, "BoxA").IsSuppressed);
        }
    }
}
