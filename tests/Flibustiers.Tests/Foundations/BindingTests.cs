/*
 * Drives the data-binding widgets on engine objects. A TextBinder placed under a
 * GenericBindableWidget shows the widget's "Title" value once the widget is bind-ready, and
 * AnItemsPanel.FillItems creates one row per item with a separator after every given number of
 * rows. The Engine collection keeps these tests from running in parallel with the other tests in
 * that collection. StandIn.Reset runs both before each test and in finally, so every test leaves
 * the reset state behind even when an assertion throws.
 */
using System.Reflection;
using Binding;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Flibustiers.Tests
{
    [Collection("Engine")]
    public class BindingTests
    {
        [Fact]
        public void BindableValueChangeReachesTextBinder()
        {
            StandIn.Reset();
            try
            {
                var widget = new GameObject("Widget").AddComponent<GenericBindableWidget>();
                var label = new GameObject("Title");
                label.transform.SetParent(widget.transform, false);
                // The label stays inactive until SetSource has given the binder its source and
                // path, and only then is it activated.
                label.SetActive(false);
                var text = label.AddComponent<Text>();
                var binder = label.AddComponent<TextBinder>();
                SetSource(binder, widget, "Title");
                label.SetActive(true);

                // A view that fills itself first makes itself unready until it is filled.
                widget.MakeBindUnready();
                // While the widget is unready, the value is held back from the text.
                widget.SetValue("Title", "Before ready");
                Assert.NotEqual("Before ready", text.text);

                // Becoming ready rebinds everything and shows the held value.
                widget.MakeBindReadyAndRebindAll();
                Assert.Equal("Before ready", text.text);

                widget.SetValue("Title", "Captain");
                // A value under another name leaves the Title binding untouched.
                widget.SetValue("Value", "ignored");
                Assert.Equal("Captain", text.text);
            }
            finally
            {
                StandIn.Reset();
            }
        }

        [Fact]
        public void FilledListGetsASeparatorAfterEveryGivenNumberOfRows()
        {
            StandIn.Reset();
            try
            {
                var container = new GameObject("Container").transform;
                container.SetParent(new GameObject("Viewport").transform, false);
                var row = new GameObject("Row").AddComponent<GenericBindableWidget>();
                var separator = new GameObject("Separator");

                // Five items with a separator after every 2 rows.
                AnItemsPanel.FillItems(container, row, new[] { "a", "b", "c", "d", "e" },
                    (widget, title) => widget.SetValue("Title", title), separator, 2);

                // a, b, separator, c, d, separator, e
                Assert.Equal(7, container.childCount);
                // Separators carry no GenericBindableWidget, which tells them apart from the rows.
                Assert.Null(container.GetChild(2).GetComponent<GenericBindableWidget>());
                Assert.Null(container.GetChild(5).GetComponent<GenericBindableWidget>());
            }
            finally
            {
                StandIn.Reset();
            }
        }

        /// <summary>
        /// What a prefab's serialized data holds: the binder's source and the name it binds.
        /// </summary>
        internal static void SetSource(ABinder binder, object source, string path)
        {
            // Type.GetField returns null for a field it cannot find, so renaming _source or _path
            // in ABinder makes this call throw a NullReferenceException.
            typeof(ABinder).GetField("_source", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(binder, source);
            typeof(ABinder).GetField("_path", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(binder, path);
        }
    }
}
