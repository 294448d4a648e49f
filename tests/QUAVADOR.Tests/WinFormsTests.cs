using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QUAVADOR.DotNetUtils.Configration;
using QUAVADOR.DotNetUtils.WinForms;
using Xunit;

namespace QUAVADOR.Tests
{
    [Collection("WinForms")]
    public class WinFormsTests
    {
        private static void Raise(Control ctrl, string method, EventArgs e)
        {
            ctrl.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null,
                new[] { e.GetType() }, null).Invoke(ctrl, new object[] { e });
        }

        private static bool KeyRejected(Control ctrl, char ch)
        {
            var e = new KeyPressEventArgs(ch);
            Raise(ctrl, "OnKeyPress", e);
            return e.Handled;
        }

        private class TextItem : MultiEditorItem
        {
            private readonly TextBox box = new TextBox();
            public TextItem(string label) : base(label, MEItemDataTypes.Text, 0) { box.TextChanged += Editor_ValueChanged; }
            public override MEDataTypes MEDataType { get { return MEDataTypes.String; } }
            public override object Value { get { return box.Text; } set { box.Text = Convert.ToString(value); } }
            public override Control Control { get { return box; } }
        }

        [Fact]
        public void MultiEditor_RaisesItemChangeAtOnce_AndTheBatchWhenTheMouseLeavesTheWholeEditor()
        {
            using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(100, 100), Size = new Size(400, 300) })
            {
                var editor = new MultiEditor { Location = new Point(10, 10), Size = new Size(300, 200) };
                form.Controls.Add(editor);
                form.Show();
                var item = new TextItem("Length");
                editor.LoadEditorItems(item);
                MultiEditorItem changed = null;
                MultiEditorItem[] batch = null;
                editor.EditorItemValueChanged += (s, e) => changed = e.EditorItem;
                editor.EditorValueChanged += (s, e) => batch = e.EditorItems;

                item.Value = "12";
                Assert.Same(item, changed);
                Assert.Null(batch);

                Raise(item.Control, "OnMouseEnter", EventArgs.Empty);
                Cursor.Position = new Point(5, 5);
                Raise(item.Control, "OnMouseLeave", EventArgs.Empty);
                Assert.Equal(new MultiEditorItem[] { item }, batch);
                form.Close();
            }
        }

        [Fact]
        public void MultiEditor_ReloadFromAStartIndex_KeepsTheRowsBeforeIt()
        {
            using (var form = new Form { Size = new Size(400, 300) })
            {
                var editor = new MultiEditor { Size = new Size(300, 200) };
                form.Controls.Add(editor);
                form.Show();
                editor.LoadEditorItems(new TextItem("Length"), new TextItem("Count"), new TextItem("Width"), new TextItem("Height"));
                var kept = editor.Controls.Cast<Control>().Take(4).Select(c => c.Location).ToArray();

                editor.LoadEditorItems(new MultiEditorItem[] { new TextItem("Depth") }, 2, null);
                Assert.Equal(new[] { "Length", "Count", "Depth" }, editor.EditorItems.Select(i => i.Label));
                Assert.Equal(kept, editor.Controls.Cast<Control>().Take(4).Select(c => c.Location));
                form.Close();
            }
        }

        [Theory]
        [InlineData("", 'a', true)]
        [InlineData("1", '5', false)]
        [InlineData("0", '5', true)]
        public void NumericTextBox_RejectsKeysThatDoNotMakeANumber(string text, char key, bool rejected)
        {
            using (var box = new NumericTextBox { Text = text })
            {
                box.SelectionStart = text.Length;
                Assert.Equal(rejected, KeyRejected(box, key));
            }
        }

        [Theory]
        [InlineData("10", '5', true)]       // 105 is past the maximum
        [InlineData("", '5', false)]        // 5 is below the minimum, but may still become 50
        public void NumericTextBox_RejectsKeysThatPassItsMaximum(string text, char key, bool rejected)
        {
            using (var box = new NumericTextBox { Text = text, MinValue = 10, MaxValue = 100 })
            {
                box.SelectionStart = text.Length;
                Assert.Equal(rejected, KeyRejected(box, key));
            }
        }

        [Fact]
        public void ComboBoxEx_AfterATextBox_ChecksKeysAgainstItsOwnText()
        {
            using (var txt = new NumericTextBox { Text = "0" })
            using (var cbo = new ComboBoxEx { NumberOnly = true, Text = "1" })
            {
                txt.SelectionStart = 1;
                Assert.True(KeyRejected(txt, '5'));
                cbo.SelectionStart = 1;
                Assert.False(KeyRejected(cbo, '5'));
            }
        }

        [Theory]
        [InlineData("12", "10")]
        [InlineData("-3", "0")]
        [InlineData("", "0")]
        [InlineData("7", "7")]
        public void NumericTextBox_OnLeave_PutsAValueOutsideItsRangeBackToTheBound(string text, string expected)
        {
            using (var box = new NumericTextBox { Text = text, MinValue = 0, MaxValue = 10 })
            {
                Raise(box, "OnLostFocus", EventArgs.Empty);
                Assert.Equal(expected, box.Text);
            }
        }

        private class HistoryForm : FormDataProvide { }

        [Fact]
        public void ComboBoxEx_InNumberMode_RejectsLetters_ClampsOnLeave_AndKeepsItsHistoryForTheNextOpen()
        {
            Func<ComboBoxEx> open = () =>
            {
                var form = new HistoryForm();
                var box = new ComboBoxEx { Name = "cboLen", NumberOnly = true, MaxValue = 100, AllowCacheHistoryData = true };
                form.Controls.Add(box);
                form.Show();
                return box;
            };
            var first = open();
            Assert.True(KeyRejected(first, 'x'));
            first.Text = "150";
            Raise(first, "OnLostFocus", EventArgs.Empty);
            Assert.Equal("100", first.Text);
            first.FindForm().Close();

            var second = open();
            try { Assert.Contains("100", second.Items.Cast<object>()); }
            finally { second.FindForm().Close(); }
        }

        [Fact]
        public void ComboBoxEx_BeginLoad_HoldsBackSelectedIndexChangedUntilEndLoad()
        {
            using (var box = new ComboBoxEx())
            {
                int fired = 0;
                box.Items.AddRange(new object[] { "a", "b" });
                box.SelectedIndexChanged += (s, e) => fired++;
                box.BeginLoad();
                box.SelectedIndex = 0;
                Assert.Equal(0, fired);
                box.EndLoad();
                box.SelectedIndex = 1;
                Assert.Equal(1, fired);
            }
        }

        [Fact]
        public void ProgressStatus_ShowsOnUpdate_RefusesToCloseUntilFinished()
        {
            var status = new ProgressStatus(4, "Load");
            status.UpdateStatus(1);
            Assert.True(status.Visible);
            Assert.Equal("Load 已完成 25%", status.Text);
            status.Close();
            Assert.False(status.IsDisposed);
            status.Finish();
            Assert.True(status.IsDisposed);
        }
    }
}
