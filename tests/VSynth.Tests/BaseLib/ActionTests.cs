/*
 * Checks the undo machinery and the copy helpers. A change action is reverted through the action
 * its Undo returns, and the manager keeps undo and redo stacks and raises a notification on each
 * change. DeepCopy and Compression must round-trip their data.
 */
using System;
using System.Collections.Generic;
using BaseLib;
using Utilities;
using Xunit;
using Action = BaseLib.Action;

namespace VSynth.Tests.BaseLibTests
{
    public class ActionTests
    {
        /// <summary>
        /// Serializable so the binary deep copy accepts it. The list shows whether copies share
        /// reference members.
        /// </summary>
        [Serializable]
        public class Target
        {
            public int Field;
            public string Property { get; set; }
            public List<int> List = new List<int>();
        }

        [Fact]
        public void PropertyAndFieldChangeUndoRestoresOldValue()
        {
            Target t = new Target { Field = 1, Property = "a" };
            // The arguments are the target, the member name, the old value and the new value. A
            // field and a property are both changed by name.
            Action field = new ActionChangePropertyField(t, "Field", 1, 2, null);
            Action property = new ActionChangePropertyField(t, "Property", "a", "b", null);
            field.Do();
            property.Do();
            Assert.Equal(2, t.Field);
            Assert.Equal("b", t.Property);
            // Undo does not revert anything by itself. It returns the reverse action, which must
            // then be run.
            field.Undo().Do();
            property.Undo().Do();
            Assert.Equal(1, t.Field);
            Assert.Equal("a", t.Property);
        }

        [Fact]
        public void MethodInvokerUndoRunsTheSameDelegate()
        {
            bool on = false;
            Action toggle = new ActionMethodInvoker(() => on = !on, null);
            toggle.Do();
            Assert.True(on);
            // The undo of a method invoker calls the same delegate, so only a self-inverting
            // delegate like this toggle is undone by it.
            toggle.Undo().Do();
            Assert.False(on);
        }

        [Fact]
        public void ManagerUndoesAndRedoesMacroInOrder()
        {
            Target t = new Target { Field = 0 };
            ActionManager manager = new ActionManager();
            int changes = 0;
            manager.OnMsgChange += (m, s, type) => changes++;
            // A null in the action list is accepted, and the two changes run in order, 0 to 1 to
            // 2.
            Action macro = MacroAction.CreateAction(
                new ActionChangePropertyField(t, "Field", 0, 1, null), null,
                new ActionChangePropertyField(t, "Field", 1, 2, null));
            manager.Add(macro).Do();
            // An empty macro is not recorded, so Add gives null.
            Assert.Null(manager.Add(MacroAction.CreateAction(new List<Action>())));
            Assert.Equal(2, t.Field);
            manager.Undo();
            Assert.Equal(0, t.Field);
            Assert.Single(manager.RedoVector);
            manager.Do();
            Assert.Equal(2, t.Field);
            Assert.Single(manager.UndoVector);
            // Three change notifications come across the add, the undo and the redo.
            Assert.Equal(3, changes);
            // A property edit without a grid listening is recorded for undo.
            manager.MsgPropertyChange(new ActionChangePropertyField(t, "Field", 2, 3, null)).Do();
            manager.Undo();
            Assert.Equal(2, t.Field);
        }

        [Fact]
        public void DeepCopyAndCompressionRoundTrip()
        {
            Target t = new Target { Field = 5, Property = "p" };
            t.List.Add(7);
            Target binary = DeepCopy.Copy(t);
            Target xml = DeepCopy.CopyAsXml(t);
            Assert.NotSame(t.List, binary.List);
            Assert.Equal(new[] { 7 }, binary.List);
            Assert.Equal("p", xml.Property);
            Assert.Equal(5, xml.Field);
            Target to = new Target();
            DeepCopy.CopyAttributes(to, t);
            Assert.Equal(5, to.Field);
            Assert.Null(to.Property);

            byte[] data = new byte[10000];
            for (int i = 0; i < data.Length; i++)
                data[i] = (byte)(i % 7);
            byte[] packed = Compression.Compress(data);
            Assert.True(packed.Length < data.Length);
            Assert.Equal(data, Compression.Decompress(packed));
        }
    }
}
