/*
 * Abstract editor row that pairs a caption Label with a subclass-supplied Control and Value,
 * together with a collection type used to size and trim rows. Subclasses provide Control, Value
 * and MEDataType, and can call Editor_ValueChanged to raise ValueChanged for the owning editor.
 * GetNamedParams turns a row into parameter name-value pairs and prefers the optional ExtendInfos
 * hooks over the label text. A '\n' in the label makes a multi-line caption for width and height
 * calculations.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace QUAVADOR.DotNetUtils.WinForms
{
    /// <summary>
    /// 参数编辑器条目
    /// </summary>
    public abstract class MultiEditorItem
    {
        #region 扩展信息定义
        /// <summary>
        /// 扩展用的信息
        /// </summary>
        public class ExtendInfos
        {
            internal ExtendInfos()
            {
                // With every member null, GetNamedParams falls back to the label as the parameter
                // name.
                ParamFiled = null;
                DataReader = null;
                DataReaderHandler = null;
            }
            /// <summary>
            /// 数据读取器
            /// </summary>
            public IMEItemDataReader DataReader { get; set; }
            /// <summary>
            /// 数据读取处理
            /// </summary>
            public MEItemDataReaderHandler DataReaderHandler { get; set; }
            /// <summary>
            /// 参数字段
            /// </summary>
            public ParameterName ParamFiled { get; set; }
            public ExtendInfos SetDataReader(IMEItemDataReader dataReader)
            {
                this.DataReader = dataReader;
                // Each setter returns this so calls can be chained, as in
                // item.ExtendInfo.SetParamFiled(name).SetDataReader(reader).
                return this;
            }
            public ExtendInfos SetDataReaderHandler(MEItemDataReaderHandler dataReaderHandler)
            {
                this.DataReaderHandler = dataReaderHandler;
                return this;
            }
            public ExtendInfos SetParamFiled(ParameterName paramFiled)
            {
                this.ParamFiled = paramFiled;
                return this;
            }
        }

        #endregion
        /// <summary>
        /// 使用编辑器条目带参数详细信息的初始化
        /// </summary>
        public MultiEditorItem(string strLable, MEItemDataTypes dataType, int intMinLableWidth)
        {
            IsParameter = true;
            Label = strLable;
            DataType = dataType;
            MinLableWidth = intMinLableWidth;
            // The extension info stays null until ExtendInfo is first read; IsParameter starts as
            // true.
            __ExtendInfo = null;
            _Lable = new Label();
            _Lable.Text = strLable;
            _Lable.TextAlign = ContentAlignment.MiddleRight;
        }
        #region 参数编辑控件定义
        /// <summary>
        /// 扩展信息
        /// </summary>
        protected ExtendInfos __ExtendInfo;
        /// <summary>
        /// Lable控件
        /// </summary>
        private Label _Lable;
        #endregion
        #region IEditorItem 成员

        #region 公开的参数编辑控件属性
        #region MEDataType
        /// <summary>
        /// 数据类型
        /// </summary>
        public abstract MEDataTypes MEDataType { get; }
        #endregion

        #region Value
        /// <summary>
        /// 数据值T
        /// </summary>
        public abstract object Value { get; set; }
        #endregion
        #endregion
        /// <summary>
        /// 取Ctrl控件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetCtrl<T>() where T : Control
        {
            // A direct cast, so it throws InvalidCastException when the control is not a T.
            return (T)this.Control;
        }
        /// <summary>
        /// 获取带参数指示的参数名-值对
        /// </summary>
        /// <returns></returns>
        public Dictionary<ParameterName, Object> GetNamedParams()
        {
            // The field is read instead of the property, so this call never creates an
            // ExtendInfos.
            var extend = __ExtendInfo;
            ParameterName paramName = null;
            if (extend != null)
            {
                // Priority is handler, then reader, then ParamFiled, then the label. The first two
                // return their own dictionary as is, without reading Value.
                if (extend.DataReaderHandler != null) { return extend.DataReaderHandler(this); }
                if (extend.DataReader != null) { return extend.DataReader.GetNamedParams(this); }
                if (extend.ParamFiled != null)
                {
                    paramName = extend.ParamFiled;
                }
            }
            if (paramName == null)
            {
                paramName = new ParameterName(Label);
            }
            var rs = new Dictionary<ParameterName, Object>();
            rs.Add(paramName, Value);
            return rs;
        }
        /// <summary>
        /// 参数值转换为T类型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetValueT<T>()
        {
            // An unboxing cast: Value's runtime type must match T exactly. A boxed int read as
            // double throws InvalidCastException, and a null read as a value type throws
            // NullReferenceException.
            return (T)this.Value;
        }
        #region 扩展属性和方法
        /// <summary>
        /// 映射控件的基础控件
        /// </summary>
        public abstract Control Control { get; }

        /// <summary>
        /// 数据类型
        /// </summary>
        public MEItemDataTypes DataType { get; private set; }

        /// <summary>
        /// 启用属性
        /// </summary>
        public bool Enabled
        {
            get
            {
                // The getter reflects only the control, while the setter enables or disables the
                // label as well.
                return this.Control.Enabled;
            }
            set
            {
                Control.Enabled = value;
                this.LabelControl.Enabled = value;
            }
        }
        /// <summary>
        /// 扩展信息
        /// </summary>
        public ExtendInfos ExtendInfo
        {
            get
            {
                if (__ExtendInfo == null) { __ExtendInfo = new ExtendInfos(); }
                return __ExtendInfo;
            }
        }
        /// <summary>
        /// 是否参数值
        /// </summary>
        public bool IsParameter { get; set; }

        /// <summary>
        /// 是否需要换行
        /// </summary>
        public bool IsWrapLabel
        {
            get
            {
                return this.WrapLabels.Length > 1;
            }
        }

        /// <summary>
        /// 编辑器标签
        /// </summary>
        public string Label { get; private set; }

        /// <summary>
        /// 参数编辑器标签
        /// </summary>
        public Label LabelControl
        {
            get { return _Lable; }
        }

        /// <summary>
        /// 最小标签宽
        /// </summary>
        public int MinLableWidth
        {
            get; private set;
        }

        /// <summary>
        /// 是否只读
        /// </summary>
        public bool Readonly
        {
            get
            {
                // Readonly is the inverse of Control.Enabled and leaves the label untouched.
                return !Control.Enabled;
            }
            set
            {
                Control.Enabled = !value;
            }
        }

        /// <summary>
        /// 控件关联的信息
        /// </summary>
        public Object Tag { get; set; }

        /// <summary>
        /// 关联控件的文字内容
        /// </summary>
        public virtual string Text
        {
            get
            {
                return Control.Text;
            }
            set
            {
                Control.Text = value;
            }
        }
        /// <summary>
        /// 参数标签换行
        /// </summary>
        public string[] WrapLabels
        {
            // Example: "Width\nHeight" gives ["Width", "Height"], so IsWrapLabel is true. A label
            // with no '\n' gives one element.
            get { return Label.Split('\n'); }
        }
        #endregion
        #endregion
        #region 参数编辑控件事件
        /// <summary>
        /// 参数变化发生后触发
        /// </summary>
        public event EventHandler ValueChanged;
        /// <summary>
        /// 引发参数变化通知
        /// </summary>
        protected virtual void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// 参数控件值发生变化时
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">参数</param>
        protected virtual void Editor_ValueChanged(object sender, EventArgs e)
        {
            // Forwards to OnValueChanged, so any control event wired to this handler raises
            // ValueChanged with this item as sender.
            OnValueChanged();
        }
        #endregion
    }
    /// <summary>
    /// 参数编辑控件集合
    /// </summary>
    public class MultiEditorItemCollection : System.Collections.ObjectModel.Collection<MultiEditorItem>
    {
        public MultiEditorItemCollection()
        {
        }
        public MultiEditorItemCollection(IEnumerable<MultiEditorItem> items)
            : base()
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }
        public void AddRang(MultiEditorItem[] items)
        {
            // Adds items one by one in array order, which keeps the pairing of items with controls
            // in MultiEditor.
            foreach (var item in items)
            {
                Add(item);
            }
        }
        /// <summary>
        /// 获取最大标签宽度
        /// </summary>
        /// <param name="g"></param>
        /// <param name="font"></param>
        /// <returns></returns>
        public int GetMaxLableWidth(Graphics g, Font font)
        {
            int max = 0;
            foreach (MultiEditorItem item in this)
            {
                // Each line is measured on its own and the widest counts. Example: lines measuring
                // 60.4 and 72.6 px give max 73, so the method returns 78. An empty collection
                // returns 5.
                string[] lbls = item.Label.Split('\n');
                foreach (string lbl in lbls)
                {
                    SizeF sz = g.MeasureString(lbl, font);
                    if (Math.Round(sz.Width, 0) > max) { max = (int)Math.Round(sz.Width, 0); }
                }
            }
            return max + 5;
        }
        /// <summary>
        /// 移除从开始索引后的编辑器项
        /// </summary>
        /// <param name="intIndex"></param>
        public void RomoveSIndexToEIndex(int intIndex)
        {
            // The loop walks backwards so removals never shift indices still to be visited. An
            // index of 0 or less clears everything, and one at or beyond Count removes nothing.
            for (int i = Count - 1; i >= 0; i--)
            {
                if (i >= intIndex)
                {
                    this.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// 各编辑器项设置中的最小标签宽最大值
        /// </summary>
        public int ItemMinLableWidth
        {
            get
            {
                // Returns 0 for an empty collection or when no item sets a positive minimum.
                int maxValue = 0;
                foreach (var item in this)
                {
                    if (item.MinLableWidth > maxValue) { maxValue = item.MinLableWidth; }
                }
                return maxValue;
            }
        }
    }
}
