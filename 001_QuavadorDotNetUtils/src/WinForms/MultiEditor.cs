/*
 * Scrolling panel that lays out MultiEditorItem rows, each a right-aligned label followed by its
 * editor control, either as one column or as GroupBoxes with a fixed number of columns. Items live
 * in a collection, and in the flat layout their controls sit in Controls as pairs: label at index
 * 2i, editor at 2i+1. That pairing lets LoadEditorItems trim or append rows without rebuilding the
 * rest. Each item's ValueChanged feeds EditorItem_ValueChanged, which raises
 * EditorItemValueChanged at once and remembers the item. OnMouseLeaveT later reports the
 * remembered items in one EditorValueChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace QUAVADOR.DotNetUtils.WinForms
{
    /// <summary>
    /// 参数编辑器
    /// </summary>
    public class MultiEditor : TUserControl
    {
        /// <summary>
        /// 参数变化发生后触发
        /// </summary>
        public event EventHandler<EditorItemValueChangedEventArgs> EditorItemValueChanged;
        /// <summary>
        /// 当鼠标离开参数编辑器时触发,参数值变化
        /// </summary>
        public event EventHandler<EditorValueChangedEventArgs> EditorValueChanged;

        /// <summary>
        /// Behaves like MultiEditor(true); the bool overload lets a caller skip StartEnterLeaveT.
        /// </summary>
        public MultiEditor():base()
        {
            listChangedItems = new List<MultiEditorItem>();
            InitializeComponent();
            StartEnterLeaveT();
        }
        public MultiEditor(bool startEnterLeave)
            : base()
        {
            listChangedItems = new List<MultiEditorItem>();
            InitializeComponent();
            if (startEnterLeave)
            {
                StartEnterLeaveT();
            }
        }
        #region 参数编辑控件定义

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// hasValueChanged and listChangedItems together hold the pending batch that OnMouseLeaveT
        /// reports, and both are reset there.
        /// </summary>
        private bool hasValueChanged = false;
        private MultiEditorItemCollection items;
        private List<MultiEditorItem> listChangedItems;

        #endregion

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 参数编辑项控件值发生变化时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void EditorItem_ValueChanged(object sender, EventArgs e)
        {
            if (!hasValueChanged) { hasValueChanged = true; }
            MultiEditorItem me = (MultiEditorItem)sender;
            // Each item is kept at most once per batch, however often it changes before the batch
            // is reported.
            if (!listChangedItems.Contains(me))
            {
                listChangedItems.Add(me);
            }
            if (EditorItemValueChanged != null)
            {
                OnEditorItemValueChanged(new EditorItemValueChangedEventArgs(me));
            }
        }
        /// <summary>
        /// 参数编辑器条目集合
        /// </summary>
        public MultiEditorItem[] EditorItems
        {
            get
            {
                // ToArray returns a new array, so the lookups below loop over a snapshot and Items
                // may change during them without disturbing the loop.
                return Items.ToArray();
            }
        }
        #region 指定控件布尔值
        /// <summary>
        /// 获取指定控件布尔值
        /// </summary>
        /// <param name="strLable"></param>
        /// <returns></returns>
        public bool GetChecked(string strLable)
        {
            var item = GetEditorItem(strLable);
            // An unknown label throws. A null value gives false instead of throwing, and other
            // values go through Convert.ToBoolean, so "True" converts but "yes" throws
            // FormatException.
            if (item == null) { throw new NotFindLableException(strLable); }
            var obj = item.Value;
            if (obj == null) { return false; }
            return Convert.ToBoolean(obj);
        }
        #endregion

        #region 指定控件小数值
        /// <summary>
        /// 获取指定控件小数值
        /// </summary>
        /// <param name="strLable"></param>
        /// <returns></returns>
        public double GetDouble(string strLable)
        {
            var item = GetEditorItem(strLable);
            if (item == null) { throw new NotFindLableException(strLable); }
            var obj = item.Value;
            if (obj == null) { return 0; }
            return Convert.ToDouble(obj);
        }
        #endregion

        #region 获取编辑器指定Lable的Ctrl控件
        /// <summary>
        /// 获取编辑器指定Lable的Ctrl控件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="strLable"></param>
        /// <returns></returns>
        public T GetEditorCtrl<T>(string strLable) where T : Control
        {
            foreach (MultiEditorItem item in EditorItems)
            {
                // Only the first item with a matching label is used. GetCtrl casts directly, so it
                // throws InvalidCastException when the control is not a T.
                if (item.Label == strLable) { return item.GetCtrl<T>(); }
            }
            return null;
        }
        #endregion

        #region 获取编辑器指定Lable项
        /// <summary>
        /// 获取编辑器指定行项
        /// </summary>
        /// <param name="strLable"></param>
        /// <returns></returns>
        public MultiEditorItem GetEditorItem(string strLable)
        {
            foreach (MultiEditorItem item in EditorItems)
            {
                if (item.Label == strLable) { return item; }
            }
            return null;
        }
        /// <summary>
        /// 获取编辑器指定行项
        /// </summary>
        /// <param name="strLable"></param>
        /// <returns></returns>
        public T GetEditorItemT<T>(string strLable) where T : MultiEditorItem
        {
            foreach (MultiEditorItem item in EditorItems)
            {
                // Unlike GetEditorCtrl, the as cast gives null when the item is not a T, which
                // looks the same as a label that was not found.
                if (item.Label == strLable) { return item as T; }
            }
            return null;
        }
        #endregion
        #region 指定控件是否启用
        /// <summary>
        /// 指定控件是否启用
        /// </summary>
        /// <param name="strLable"></param>
        /// <returns></returns>
        public bool? GetEnabled(string strLable)
        {
            foreach (MultiEditorItem item in EditorItems)
            {
                if (item.Label == strLable)
                {
                    // A null result means no item has that label.
                    return item.Enabled;
                }
            }
            return null;
        }
        #endregion
        #region 指定控件整数值
        /// <summary>
        /// 获取指定控件整数值
        /// </summary>
        /// <param name="strLable"></param>
        /// <returns></returns>
        public int GetInteger(string strLable)
        {
            var item = GetEditorItem(strLable);
            if (item == null) { throw new NotFindLableException(strLable); }
            var obj = item.Value;
            if (obj == null) { return 0; }
            // Convert.ToInt32 rounds a fractional value to the nearest even integer, so 2.5 gives
            // 2 and 3.5 gives 4.
            return Convert.ToInt32(obj);
        }
        #endregion

        #region 获取带参数指示的参数名-值对
        /// <summary>
        /// 获取带参数指示的参数名-值对
        /// </summary>
        /// <returns></returns>
        public Dictionary<ParameterName, object> GetNamedParams()
        {
            var rs = new Dictionary<ParameterName, object>();
            foreach (MultiEditorItem item in Items)
            {
                // Disabled items are left out. Each enabled item may add several pairs, and
                // Dictionary.Add throws ArgumentException if two items yield keys the dictionary
                // treats as equal.
                if (item.Enabled == false) { continue; }
                foreach (var pv in item.GetNamedParams())
                {
                    rs.Add(pv.Key, pv.Value);
                }
            }
            return rs;
        }

        /// <summary>
        /// 根据字段名获取参数名-值对字典
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Dictionary<string, object> GetNamedParamsByLalels(string[] keys)
        {
            var rs = new Dictionary<string, object>();
            // Keys are matched to items by position, so there must be exactly one key per item:
            // keys[0] names the first item's Value. Disabled items are included here, unlike in
            // GetNamedParams, and a repeated key throws on Add.
            if (keys == null || keys.Length != this.Items.Count)
            {
                throw new InvalidOperationException();
            }
            int index = 0;
            foreach (MultiEditorItem item in EditorItems)
            {
                rs.Add(keys[index], item.Value);
                index++;
            }
            return rs;
        }

        #endregion

        #region 整行加载数据
        /// <summary>
        /// 装载编辑器
        /// </summary>
        /// <param name="items"></param>
        public void LoadEditorItems(params MultiEditorItem[] items)
        {
            LoadEditorItems(items, null);
        }
        /// <summary>
        /// 装载编辑器项
        /// </summary>
        /// <param name="items">编辑器项集</param>
        /// <param name="intEditorWidth">指定编辑器项宽度</param>
        public void LoadEditorItems(MultiEditorItem[] items, int? intEditorWidth)
        {
            // Controls are emptied too, so LoadItemCtrols sees zero existing rows and lays out
            // every item.
            this.Controls.Clear();
            Items.Clear();
            Items.AddRang(items);
            LoadItemCtrols(intEditorWidth);
        }

        /// <summary>
        /// 装载编辑器
        /// </summary>
        /// <param name="items">编辑器项数组</param>
        /// <param name="intStartIndex">编辑器项集合 起始索引</param>
        /// <param name="intEditorWidth">指定编辑器项宽度；若未指定则根据上级控件或窗体的宽自动调整</param>
        /// <remarks>如果 intStartIndex 小于等于0，则等同于 LoadEditorItems(MultiEditorItem[] items, int? intEditorWidth)，
        /// 如果 intStartIndex 大于等于集合的数量（超出边界），则直接追加项集项
        /// </remarks>
        public void LoadEditorItems(MultiEditorItem[] items, int intStartIndex, int? intEditorWidth)
        {

            // Example: with 5 items and start index 2, items 4, 3 and 2 are removed, taking
            // Controls 9 and 8, then 7 and 6, then 5 and 4. A start index at or beyond Count
            // removes nothing, and the new items are appended after the existing rows.
            if (intStartIndex > 0 && intStartIndex < Items.Count)
            {
                //清除ctrols
                for (int i = Items.Count - 1; i >= intStartIndex; i--)
                {
                    int lblIndex = i * 2;
                    int ctrlIndex = i * 2 + 1;
                    // The editor at the higher index is removed first, so the label index below it
                    // is still valid. This arithmetic assumes the flat label/editor pairs, not
                    // GroupBoxes.
                    this.Controls.RemoveAt(ctrlIndex);
                    this.Controls.RemoveAt(lblIndex);
                }
                Items.RomoveSIndexToEIndex(intStartIndex);
            }
            else if (intStartIndex <= 0)
            {
                this.Controls.Clear();
                Items.Clear();
            }
            Items.AddRang(items);
            LoadItemCtrols(intEditorWidth);
        }
        #endregion

        /// <summary>
        /// 装载组编辑器项控件
        /// </summary>
        /// <param name="listItems">编辑器项组信息</param>
        /// <param name="groupNames">编辑器组标签</param>
        /// <param name="intColumns">编辑器组标签展示列数</param>
        /// <param name="intEditorWidth">指定编辑器项宽度；若未指定则根据上级控件或窗体的宽自动调整</param>
        public void LoadGroupEditorItems(List<MultiEditorItem[]> listItems, string[] groupNames, int intColumns, int? intEditorWidth)
        {
            this.Controls.Clear();
            Items.Clear();
            foreach (var items in listItems)
            {
                Items.AddRang(items);
            }
            LoadGroupItemCtrols(listItems, groupNames, intColumns, intEditorWidth);
        }

        protected virtual void LoadItemCtrols(int? intEditorWidth)
        {
            int intColumnLableMinWidth = 0;
            int intColumnLableWidth = 0;
            // Rows already in Controls (a label and an editor each) stay; only the items after them are laid out.
            MultiEditorItem[] items = EditorItems.Skip(this.Controls.Count / 2).ToArray();
            using (var g = this.CreateGraphics())
            {
                // The label column width is the larger of the widest measured label (plus 5) and
                // the largest MinLableWidth across all items, old and new. Example: widest label
                // 73 px gives 78; with a MinLableWidth of 100, the column is 100. Rows already
                // placed keep their label width.
                intColumnLableMinWidth = Items.ItemMinLableWidth;
                intColumnLableWidth = Items.GetMaxLableWidth(g, this.Font);
            }
            int intLabelColumnWidth = Math.Max(intColumnLableWidth, intColumnLableMinWidth);
            if (!this.AutoScroll) { this.AutoScroll = true; }
            int nLabelX = 2;
            int nCtrlY = 2;
            int nYOffset = 5;
            // When appending, the next row starts 5 px below the last existing label, found at
            // Controls[Count - 2].
            if (this.Controls.Count >= 2)
            {
                Control ctrl = this.Controls[this.Controls.Count - 2];
                nCtrlY = ctrl.Location.Y + ctrl.Height + nYOffset;
            }
            // nPanelHeight estimates the total content height only to decide whether to reserve
            // scrollbar width; each wrapped label adds 8 px.
            int nPanelHeight = nCtrlY;
            for (int i = 0; i < items.Length; i++)
            {
                MultiEditorItem me = items[i];
                Control ctrl = me.Control;
                nPanelHeight = nPanelHeight + ctrl.Height + nYOffset;
                if (me.IsWrapLabel)
                {
                    nPanelHeight += 8;
                }

            }
            bool windowReSized = false;
            int maxScrollBarWidth = SystemInformation.VerticalScrollBarWidth + 5;
            if (nPanelHeight < this.Height)
            {
                maxScrollBarWidth = 0;
            }

            for (int i = 0; i < items.Length; i++)
            {
                MultiEditorItem me = items[i];
                Label lbl = me.LabelControl;
                lbl.AutoSize = false;
                lbl.Width = intLabelColumnWidth;
                lbl.TextAlign = ContentAlignment.MiddleRight;
                lbl.Location = new Point(nLabelX, nCtrlY);
                if (me.WrapLabels.Length > 1)
                {
                    // Example: "Start\nEnd" has two lines and gets a 30 px label, while a
                    // single-line label gets 21 px.
                    lbl.Height = me.WrapLabels.Length * 15;
                }
                else
                {
                    lbl.Height = 21;
                }
                this.Controls.Add(lbl);
                Control ctrl = me.Control;
                if (String.IsNullOrEmpty(ctrl.Name))
                {
                    // A control without a name gets the editor's name plus "_editor_" plus the
                    // label text.
                    ctrl.Name = this.Name + "_editor_" + me.Label;
                }
                if (intEditorWidth != null)
                {
                    ctrl.Width = intEditorWidth.Value;
                }
                else
                {
                    if (!windowReSized) { windowReSized = true; }
                    // Example: panel width 300, label column 80 and a 22 px scrollbar reserve give
                    // 300 - 80 - 22 - 10 = 188. The width never drops below 60.
                    ctrl.Width = Math.Max(this.Width - intLabelColumnWidth - maxScrollBarWidth - nYOffset * 2, 60);
                }
                ctrl.Location = new Point(nLabelX + lbl.Width + nYOffset, nCtrlY);
                this.Controls.Add(ctrl);
                // The row step uses the label's height plus 5, not the editor's height.
                nCtrlY = ctrl.Location.Y + lbl.Height + nYOffset;
                // Removing before adding leaves at most one subscription when the same item is
                // laid out again.
                me.ValueChanged -= new EventHandler(EditorItem_ValueChanged);
                me.ValueChanged += new EventHandler(EditorItem_ValueChanged);

            }
            this.Refresh();
        }
        protected virtual void LoadGroupItemCtrols(List<MultiEditorItem[]> listItems, string[] groupNames, int intColumns, int? intEditorWidth)
        {
            //计算列宽
            int[] _columnWidths = new int[intColumns];
            //生成编辑器组集
            var editorGroups = new List<MultiEditorItem[,]>();
            foreach (var items in listItems)
            {
                // Ceiling division: 7 items in 3 columns gives 2 + 1 = 3 rows. Item i goes to row
                // i / 3 and column i % 3, so item 6 sits at [2,0] and cells [2,1] and [2,2] stay
                // null.
                int intRowCount = items.Length / intColumns + (items.Length % intColumns == 0 ? 0 : 1);
                var newItems = new MultiEditorItem[intRowCount, intColumns];
                for (int i = 0; i < items.Length; i++)
                {
                    newItems[i / intColumns, i % intColumns] = items[i];
                }
                editorGroups.Add(newItems);
            }
            //计算列宽
            using (var g = this.CreateGraphics())
            {
                // Each column width is computed over that column in every group, so labels line up
                // across all GroupBoxes.
                for (int c = 0; c < intColumns; c++)
                {
                    var columns = new MultiEditorItemCollection(); //将一组的各列的编辑器项目集储存在Column集合中
                    foreach (var items in editorGroups)
                    {
                        for (int r = 0; r < items.GetLength(0); r++)
                        {
                            var item = items[r, c];
                            if (item == null) { continue; }
                            columns.Add(item);
                        }
                    }
                    var intMinLabelWidth = columns.ItemMinLableWidth;
                    _columnWidths[c] = Math.Max(columns.GetMaxLableWidth(g, this.Font), intMinLabelWidth);
                }
            }
            if (!this.AutoScroll) { this.AutoScroll = true; }
            int nTBCtrlPadding = 5;
            // Example: panel width 600, two columns and label widths summing to 150 give (600 - 15
            // - 150 - 10) / 2 = 212 px per editor, with a minimum of 60.
            int intControlWidth = (this.Width - 3 * nTBCtrlPadding - _columnWidths.Sum() - intColumns * nTBCtrlPadding) / intColumns;
            intControlWidth = Math.Max(60, intControlWidth);
            if (intEditorWidth != null)
            {
                intControlWidth = intEditorWidth.Value;
            }
            int maxScrollBarWidth = SystemInformation.VerticalScrollBarWidth + 5;
            // Half the scrollbar reserve is taken off every editor, including a width given
            // through intEditorWidth.
            intControlWidth -= maxScrollBarWidth / 2;

            int nl_gbOffset = 5;
            int nt_gb = 0;
            //逐组加载
            for (int i = 0; i < editorGroups.Count; i++)
            {
                // Each GroupBox is named by its 1-based position and leaves room for a scrollbar.
                // It takes its caption from groupNames at the same index, so groupNames needs at
                // least one entry per group.
                var _gbox = new GroupBox()
                {
                    Name = "groupBox" + (i + 1),
                    Width = this.Width - nTBCtrlPadding - maxScrollBarWidth - 2, //还得减2个像素
                    Text = groupNames[i]
                };
                var groupItems = editorGroups[i];
                int nl_tb = 16;
                for (int row = 0; row < groupItems.GetLength(0); row++)
                {
                    int nl_lblTbOffset = 2; //一行中label与textbox之间的间隔
                    int groupHeight = 21; //预置为21
                    for (int col = 0; col < groupItems.GetLength(1); col++)
                    {
                        MultiEditorItem item = groupItems[row, col];
                        // Null cells only occur at the end of a group's last row, so the rest of
                        // that row is skipped.
                        if (item == null) { break; }
                        Label lbl = item.LabelControl;
                        lbl.AutoSize = false;
                        lbl.Width = _columnWidths[col];
                        lbl.TextAlign = ContentAlignment.MiddleRight;
                        lbl.Location = new Point(nl_lblTbOffset - 0, nl_tb); //label与tb底线基本平行
                        if (item.WrapLabels.Length > 1)
                        {
                            lbl.Height = item.WrapLabels.Length * 15;
                        }
                        else
                        {
                            lbl.Height = 21;
                        }
                        // groupHeight ends as the height of the last label placed in the row, and
                        // that sets the row step.
                        groupHeight = lbl.Height;
                        _gbox.Controls.Add(lbl);
                        Control ctrl = item.Control;
                        ctrl.Name = this.Name + _gbox.Name + "_editor_" + item.Label;
                        ctrl.Width = intControlWidth;
                        // The x cursor advances by the label width plus 5, then by the editor
                        // width, so the next column's label starts right after the previous
                        // editor.
                        nl_lblTbOffset = nl_lblTbOffset + lbl.Width + nTBCtrlPadding;
                        ctrl.Location = new Point(nl_lblTbOffset, nl_tb);
                        _gbox.Controls.Add(ctrl);
                        nl_lblTbOffset += ctrl.Width;
                        item.ValueChanged += new EventHandler(EditorItem_ValueChanged);
                    }
                    nl_tb = nl_tb + groupHeight + nTBCtrlPadding;//行高，与最后一行的控件的证底线平行
                }
                // A GroupBox is as tall as its final y cursor, and groups are stacked with a 5 px
                // gap.
                _gbox.Height = nl_tb;
                _gbox.Location = new Point(nl_gbOffset, nt_gb);
                nt_gb = _gbox.Location.Y + _gbox.Height + nTBCtrlPadding;
                this.Controls.Add(_gbox);
            }

        }
        protected virtual void OnEditorItemValueChanged(EditorItemValueChangedEventArgs e)
        {
            if (EditorItemValueChanged != null)
            {
                EditorItemValueChanged(this, e);
            }
        }
        protected virtual void OnEditorValueChanged(EditorValueChangedEventArgs e)
        {
            if (EditorValueChanged != null)
            {
                EditorValueChanged(this, e);
            }
        }
        protected override void OnMouseLeaveT()
        {
            base.OnMouseLeaveT();
            if (hasValueChanged)
            {
                hasValueChanged = false;
                // The batch is copied and cleared before the event is raised, so changes caused by
                // handlers start a new batch.
                var items = listChangedItems.ToArray();
                listChangedItems.Clear();
                OnEditorValueChanged(new EditorValueChangedEventArgs(items));
            }
        }
        /// <summary>
        /// 指定了统一的编辑项数据类型
        /// </summary>
        protected MultiEditorItemCollection Items
        {
            get
            {
                // Created lazily, so Items is usable before anything is loaded.
                if (items == null) { items = new MultiEditorItemCollection(); }
                return items;
            }
        }
        /// <summary>
        /// 设置为统一的状态
        /// </summary>
        /// <param name="enabled"></param>
        /// <returns></returns>
        public bool SetEnabled(bool enabled)
        {
            // Sets the panel's own Enabled as well as each item's; the result is always true.
            this.Enabled = enabled;
            foreach (MultiEditorItem item in EditorItems)
            {
                item.Enabled = enabled;
            }
            return true;
        }
        #region 指定控件是否启用
        /// <summary>
        /// 指定控件是否启用
        /// </summary>
        /// <param name="strLable"></param>
        /// <returns></returns>
        public bool SetEnabled(string strLable, bool enabled)
        {
            foreach (MultiEditorItem item in EditorItems)
            {
                if (item.Label == strLable)
                {
                    // Only the first item with the label changes; false means no item matched.
                    item.Enabled = enabled;
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
