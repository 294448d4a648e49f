using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QUAVADOR.DotNetUtils.Configration;
using QUAVADOR.DotNetUtils.WinForms;
using Xunit;

namespace QUAVADOR.Tests
{
    // Mono's Windows Forms is not safe across threads: every test that opens a form joins this collection.
    [Collection("WinForms")]
    public class FormStateTests
    {
        private class StateForm : BaseForm
        {
            public TextBox Txt = new TextBox { Name = "txt" };
            public ComboBox Cbo = new ComboBox { Name = "cbo", DropDownStyle = ComboBoxStyle.DropDownList };
            // A drop-down list left with nothing selected.
            public ComboBox Unpicked = new ComboBox { Name = "cboUnpicked", DropDownStyle = ComboBoxStyle.DropDownList };
            public CheckBox Chk = new CheckBox { Name = "chk" };
            public TabControl Tabs = new TabControl { Name = "tabs" };
            public DataGridView Grid = new DataGridView { Name = "grid", AllowUserToAddRows = false };
            public TableLayoutImages Pics = new TableLayoutImages { Name = "tliPics" };

            public StateForm()
            {
                FormBorderStyle = FormBorderStyle.Sizable;
                StartPosition = FormStartPosition.Manual;
                Cbo.Items.AddRange(new object[] { "a", "b", "c" });
                Unpicked.Items.AddRange(new object[] { "x", "y" });
                Tabs.TabPages.Add("p1");
                Tabs.TabPages.Add("p2");
                Grid.Columns.Add("c1", "c1");
                Grid.Columns.Add("c2", "c2");
                Controls.AddRange(new Control[] { Txt, Cbo, Unpicked, Chk, Tabs, Grid, Pics });
            }

            // The form's own data load, as a subclass of BaseForm does it.
            protected override void InitializeData()
            {
                LoadFormData();
            }
        }

        [Fact]
        public void ControlValuesAndWindowPlace_SavedOnClose_RestoredOnNextOpen()
        {
            var first = new StateForm();
            first.Show();
            first.Txt.Text = "hello";
            first.Cbo.SelectedItem = "b";
            first.Chk.Checked = true;
            first.Tabs.SelectedIndex = 1;
            first.Grid.Rows.Add("x", "y");
            first.Pics.SelectedKey = "pic2";
            first.Location = new Point(150, 90);
            first.Size = new Size(420, 330);
            first.Close();

            var saved = first.LoadConfigFrom();
            Assert.Equal(new[] { 150, 90 }, ((int[])saved[BaseForm.FormLocationKey]).Take(2));

            var second = new StateForm();
            second.Show();
            try
            {
                Assert.Equal("hello", second.Txt.Text);
                Assert.Equal("b", second.Cbo.SelectedItem);
                Assert.Null(second.Unpicked.SelectedItem);
                Assert.True(second.Chk.Checked);
                Assert.Equal(1, second.Tabs.SelectedIndex);
                Assert.Equal("y", second.Grid[1, 0].Value);
                Assert.Equal("pic2", second.Pics.SelectedKey);
                // The position is put back only on the screen of the process main window, which
                // Mono does not report (MainWindowHandle is 0), so only its saving is checked above.
                Assert.Equal(new Size(420, 330), second.Size);
            }
            finally { second.Close(); }
        }

        [Fact]
        public void ComboBoxAdapter_EmptyValue_EmptiesAnEditableBox()
        {
            using (var box = new ComboBox { Text = "old" })
            {
                box.Items.AddRange(new object[] { "x", "y" });
                Assert.True(new ComboBoxDataAdapter().SetCtrlData(box, ""));
                Assert.Equal("", box.Text);
            }
        }
    }
}
