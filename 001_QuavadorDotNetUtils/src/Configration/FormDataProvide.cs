/*
 * Saves and restores the values of a form's controls through a shared configuration store, keyed
 * by the form's runtime type name. FormControls walks the control tree, and GetControlData and
 * ApplyControlData read or write one control. Each tries an adapter registered for the control's
 * exact type first, then a fixed chain of type checks. GetFormData and SetFormData map those
 * values to and from a dictionary keyed by control name. SaveFormData adds the window position and
 * size and stores that dictionary under ConfigName, and LoadFormData applies each stored entry
 * whose key matches a control name; the Details methods do the same for a chosen set of controls
 * under a separate key.
 */
using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.DotNetUtils.WinForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace QUAVADOR.DotNetUtils.Configration
{
    /// <summary>
    /// 描述:可保存界面控件数据
    /// </summary>
    public class FormDataProvide : TForm, IConfigProvide, IFormDataProvide
    {
        #region

        /// <summary>
        /// Key under which SaveFormData stores four integers: the form's X and Y, the number of
        /// screens, and the primary screen's width plus height.
        /// </summary>
        public const string FormLocationKey = "FormOldLocation";
        /// <summary>
        /// Key under which SaveFormData stores the form's width and height.
        /// </summary>
        public const string FormSizeKey = "FormSize";
        /// <summary>
        /// Designer container created in InitializeComponent and released in Dispose.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Backing list for CtrlDataAdapters, created on first access and filled by the constructor
        /// through RegistAdapters.
        /// </summary>
        private List<IControlDataAdapter> listCtrlDataAdapters = null;


        public FormDataProvide()
        {
            InitializeComponent();
            // The default adapters are registered after InitializeComponent, so every instance
            // starts with them until ClearCtrlDataAdapter removes them.
            RegistAdapters();
        }

        #region 实现IControlDataAdapter的控件内容读取、写入功能

        /// <summary>
        /// 用控件的数据适配器把参数值存储在控件上
        /// </summary>
        /// <param name="control">控件</param>
        /// <param name="value">值</param>
        public virtual bool ApplyControlData(Control control, object value)
        {
            // Every exception below is caught, and the method then returns true. This includes the
            // InvalidOperationException for unparsable numbers or dates and NumericUpDown
            // rejecting a value outside its Minimum and Maximum. False comes back only when an
            // adapter's SetCtrlData returns it.
            try
            {
                // 先检测注册的数据适配类型
                var arr = ControlDataAdapters;
                // ControlDataAdapters is virtual and in this class returns a fresh array, so a
                // subclass can supply its own list; null skips straight to the type checks.
                if (arr != null)
                {
                    // Registered adapters match only on exact type equality, so a control derived
                    // from a registered type skips this step; a match here takes precedence over
                    // every type check below.
                    var ada = FindFormDataAdapter(arr, control.GetType());
                    if (ada != null) return ada.SetCtrlData(control, value);
                }

                // 检测是否包含适配器
                var strValue = string.Empty;
                // Null becomes an empty string: text controls are cleared and a CheckBox is
                // unchecked, while NumericUpDown and DateTimePicker throw into the catch and keep
                // their value.
                if (value != null) { strValue = value.ToString(); }

                IControlDataAdapter retAdapter;
                // A control that implements IControlDataAdapter stores and restores its own value.
                if ((retAdapter = control as IControlDataAdapter) != null)
                {
                    return retAdapter.SetCtrlData(control, value);
                }
                else if (control is ColorTextBoxControl)
                {
                    // Tested before the TextBox branch, so this type goes to the adapter even if
                    // it also derives from TextBox.
                    return new TextBoxDataAdapter().SetCtrlData(control, value);
                }
                else if (control is TextBox)
                {
                    ((TextBox)control).Text = strValue;
                    return true;
                }
                else if (control is ComboBox)
                {
                    return new ComboBoxDataAdapter().SetCtrlData(control, value);
                }
                else if (control is ComboBoxEx)
                {
                    return new ComboBoxExDataAdapter().SetCtrlData(control, value);
                }
                else if (control is NumericTextBox)
                {
                    ((NumericTextBox)control).Text = strValue;
                    return true;
                }
                else if (control is NumericUpDown)
                {
                    decimal val;
                    // The text normally comes from GetControlData's decimal.ToString, e.g. "12.5",
                    // and is parsed in the current culture.
                    if (!decimal.TryParse(strValue, out val)) throw new InvalidOperationException();
                    ((NumericUpDown)control).Value = val;
                    return true;
                }
                else if (control is CheckBox)
                {
                    ((CheckBox)control).Checked = strValue.ToLower() == "true";
                    // The Checked test above compares the lowered text with "true": the "True"
                    // written by GetControlData checks the box, while "1" or "yes" unchecks it.
                    return true;
                }
                else if (control is RadioButton)
                {
                    ((RadioButton)control).Checked = strValue.ToLower() == "true";
                    // Same rule as CheckBox: only text equal to "true" ignoring case selects the
                    // button.
                    return true;
                }
                else if (control is RichTextBox)
                {
                    ((RichTextBox)control).Text = strValue;
                    return true;
                }
                else if (control is MaskedTextBox)
                {
                    ((MaskedTextBox)control).Text = strValue;
                    return true;
                }
                else if (control is DateTimePicker)
                {
                    DateTime dt;
                    // The stored text is DateTime.ToString from GetControlData, so it parses back
                    // only under a culture that reads that format.
                    if (!DateTime.TryParse(strValue, out dt)) throw new InvalidOperationException();
                    ((DateTimePicker)control).Value = dt;
                    return true;
                }
                else if (control is DataGridView)
                {
                    return new DataGridViewDataAdapter().SetCtrlData(control, value);
                }
                else if (control is TabControl)
                {
                    ((TabControl)control).SelectedIndex = strValue.ToInt();
                    return true;
                }
                else if (control is TableLayoutImages)
                {
                    ((TableLayoutImages)control).SelectedKey = strValue;
                    return true;
                }
                else if (control is InsertPointPictureBox)
                {
                    // An unparsable value leaves InsertIndex unchanged; this branch has no return
                    // of its own and reaches the final return true.
                    int index = -1;
                    if (int.TryParse(strValue, out index))
                    {
                        ((InsertPointPictureBox)control).InsertIndex = index;
                    }
                }
                else if (control is CheckedListBox)
                {
                    var checkbox = control as CheckedListBox;
                    // The value must be the List<string> that GetControlData produces; anything
                    // else makes checkItemList null, and the foreach throws into the catch.
                    var checkItemList = value as List<string>;
                    foreach (var item in checkItemList)
                    {
                        // Items are matched by exact display text, and FindStringExact gives -1
                        // when none matches. Items that are already checked are never unchecked
                        // here.
                        int idx = checkbox.FindStringExact(item);
                        if (idx > -1 && idx < checkbox.Items.Count)
                            checkbox.SetItemChecked(idx, true);
                    }
                    return true;
                }
            }
            catch
            {

            }
            // Reached for controls that no branch handles, for the InsertPointPictureBox branch
            // and after any caught exception.
            return true;
        }

        /// <summary>
        /// 清空所有控件数据适配器
        /// </summary>
        public void ClearCtrlDataAdapter()
        {
            // With the list empty, ApplyControlData and GetControlData rely only on their built-in
            // type checks until adapters are registered again.
            CtrlDataAdapters.Clear();
        }

        /// <summary>
        /// 释放窗体及其组件
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components is released only on explicit disposal (disposing true), following the
            // standard dispose pattern.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 在窗体上查找控件，若 存在 返回此控件，否则 返回 null
        /// </summary>
        protected T FindControl<T>(string strName) where T : Control
        {
            // FormControls rebuilds the control list on every call, so controls added at run time
            // are found.
            return FindControl<T>(this.FormControls, strName);
        }

        /// <summary>
        /// 在指定控件数组中查找控件，若 存在 返回此控件，否则 返回 null
        /// </summary>
        protected T FindControl<T>(Control[] controls, string strName) where T : Control
        {
            // Linear scan by exact, case-sensitive Name. With several matching controls the first
            // in walk order wins, and null comes back when none matches.
            foreach (var ctrl in controls)
            {
                if (ctrl is T && ctrl.Name == strName)
                {
                    return ctrl as T;
                }
            }
            return null;
        }

        /// <summary>
        /// 找符合指定类型的数据自适应器
        /// </summary>
        /// <param name="type">控件类型</param>
        private IControlDataAdapter FindFormDataAdapter(IControlDataAdapter[] adapters, Type type)
        {
            // Types are compared with ==, so only an adapter whose ControlType is exactly the
            // control's runtime type matches.
            foreach (var ada in adapters)
            {
                if (ada.ControlType == type) return ada;
            }
            return null;
        }

        /// <summary>
        /// 从拥有的数据适配器中，获取控件数据，无适配器则返回空
        /// </summary>
        public virtual CtrlDataResult GetControlData(Control control)
        {
            // 先检测用户自定义的适配器
            var arr = ControlDataAdapters;
            // Same lookup order as ApplyControlData: an exact-type registered adapter, then the
            // control itself as an adapter, then the type checks.
            if (arr != null)
            {
                var ada = FindFormDataAdapter(arr, control.GetType());
                if (ada != null) return new CtrlDataResult(true, ada.GetCtrlData(control));
            }

            // 检测是否包含适配器
            IControlDataAdapter retAdapter;
            if ((retAdapter = control as IControlDataAdapter) != null)
            {
                return new CtrlDataResult(true, retAdapter.GetCtrlData(control));
            }
            else if (control is ColorTextBoxControl)
            {
                return new CtrlDataResult(true, new TextBoxDataAdapter().GetCtrlData(control));
            }
            else if (control is TextBox)
            {
                return new CtrlDataResult(true, ((TextBox)control).Text);
            }
            else if (control is ComboBox)
            {
                return new CtrlDataResult(true, new ComboBoxDataAdapter().GetCtrlData(control));
            }
            else if (control is ComboBoxEx)
            {
                return new CtrlDataResult(true, new ComboBoxExDataAdapter().GetCtrlData(control));
            }
            else if (control is NumericTextBox)
            {
                return new CtrlDataResult(true, ((NumericTextBox)control).Text);
            }
            else if (control is NumericUpDown)
            {
                // Written with decimal.ToString, e.g. "12.5", which ApplyControlData parses back
                // with decimal.TryParse.
                return new CtrlDataResult(true, ((NumericUpDown)control).Value.ToString());
            }
            else if (control is CheckBox)
            {
                return new CtrlDataResult(true, ((CheckBox)control).Checked.ToString());
            }
            else if (control is RadioButton)
            {
                return new CtrlDataResult(true, ((RadioButton)control).Checked.ToString());
            }
            else if (control is RichTextBox)
            {
                return new CtrlDataResult(true, ((RichTextBox)control).Text);
            }
            else if (control is MaskedTextBox)
            {
                return new CtrlDataResult(true, ((MaskedTextBox)control).Text);
            }
            else if (control is DateTimePicker)
            {
                return new CtrlDataResult(true, ((DateTimePicker)control).Value.ToString());
            }
            else if (control is DataGridView)
            {
                return new CtrlDataResult(true, new DataGridViewDataAdapter().GetCtrlData(control));
            }
            else if (control is TabControl)
            {
                // Stored as an int rather than a string, as InsertIndex is below; ApplyControlData
                // converts it back through its string form.
                return new CtrlDataResult(true, ((TabControl)control).SelectedIndex);
            }
            else if (control is TableLayoutImages)
            {
                return new CtrlDataResult(true, ((TableLayoutImages)control).SelectedKey);
            }
            else if (control is InsertPointPictureBox)
            {
                return new CtrlDataResult(true, ((InsertPointPictureBox)control).InsertIndex);
            }
            else if (control is CheckedListBox)
            {
                var checkbox = control as CheckedListBox;
                var checkItemList = new List<string>();
                foreach (var item in checkbox.CheckedItems)
                {
                    checkItemList.Add(item.ToString());
                }
                // Only the text of checked items is saved, so restoring works only for items whose
                // text is still present.
                return new CtrlDataResult(true, checkItemList);
            }
            // Controls that no branch handles give false with a null value; GetFormData tests the
            // result's IsInvalid before storing an entry.
            return new CtrlDataResult(false, default(object));
        }

        /// <summary>
        /// 遍历窗体所有控件
        /// </summary>
        protected virtual void GetFormControls(Control control, List<Control> listCtrls)
        {
            // 遍历控件及其所有拥有控件
            foreach (Control ctrl in control.Controls)
            {
                // The listed containers are not added themselves; only their descendants are,
                // depth first in Controls order.
                if (ctrl is GroupBox || ctrl is Panel || ctrl is FlowLayoutPanel || ctrl is TableLayoutPanel || ctrl is MultiEditor)
                {
                    // 如果是组控件或容器控件也遍历
                    GetFormControls(ctrl, listCtrls);
                }
                else if (ctrl is SplitContainer)
                {
                    // 如果是【拆分容器】则其下的两个面板也要遍历
                    var splitCtrl = ctrl as SplitContainer;
                    // A SplitContainer's content sits in its two panels, so each panel is walked
                    // and the container itself is skipped.
                    GetFormControls(splitCtrl.Panel1, listCtrls);
                    GetFormControls(splitCtrl.Panel2, listCtrls);
                }
                else if (ctrl is TabControl)
                {
                    // 选项卡页下的控件也要包含到形参中
                    foreach (TabPage page in (ctrl as TabControl).TabPages)
                    {
                        // Pages are walked before the TabControl is added, so its descendants come
                        // before it in the list. Adding the TabControl lets its SelectedIndex be
                        // saved.
                        GetFormControls(page, listCtrls);
                    }
                    // 同时其选项卡自身控件也要包含在此次容器中
                    listCtrls.Add(ctrl);
                }
                else if (ctrl is IControlDataAdapter)
                {
                    listCtrls.Add(ctrl);
                }
                else
                {
                    // Any other control, including container types not listed above, is added as a
                    // leaf, and its children are not walked.
                    listCtrls.Add(ctrl);
                }
            }
        }

        /// <summary>
        /// 更加提供参数返回界面端控件值对象集合
        /// </summary>
        public virtual Dictionary<string, object> GetFormData()
        {
            return GetFormData(FormControls);
        }

        public Dictionary<string, object> GetFormData(Control[] controls)
        {
            // Null rather than an empty dictionary is returned when there are no controls;
            // SaveFormData and SaveFormDataDetails treat both as nothing to save.
            if (controls == null || controls.Length == 0) return null;

            var dic = new Dictionary<string, object>();
            foreach (var control in controls)
            {
                var result = GetControlData(control);
                // Unnamed controls are skipped because the name is the key SetFormData uses to
                // find the control again.
                if (result.IsInvalid && control.Name.Length > 0)
                {
                    // For two controls named "txtA", the second is stored as "txtA1", the name
                    // followed by the int 1 turned into text.
                    var newName = dic.ContainsKey(control.Name) ? control.Name + 1 : control.Name; // 为了在添加的时候不报错，改后的key必然不存在
                    dic.Add(newName, result.Value);
                }
            }
            return dic;
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "FormDataProvide";
        }

        /// <summary>
        /// 在界面上显示指定key的combobox的选项
        /// </summary>
        /// <param name="strKey">ControlName</param>
        public virtual bool LoadComboBoxData(string strKey)
        {
            // Returns false when nothing is stored under ConfigName, when the form has no
            // controls, when the key is missing, or when the named control is not a ComboBox.
            var dic = LoadConfigFrom();
            if (dic != null)
            {
                var arr = FormControls;
                if (arr == null || arr.Length == 0) return false;
                if (dic.ContainsKey(strKey))
                {
                    var ctrl = FindControl<Control>(arr, strKey);
                    if (ctrl is ComboBox)
                    {
                        var obj = dic[strKey];
                        var combo = ctrl as ComboBox;
                        combo.Items.Clear();
                        // The saved value is split on commas, and when there is more than one part
                        // the first part is dropped: "a,b,c" fills the list with b and c. The
                        // whole saved value is passed to ApplyControlData, whose ComboBox adapter
                        // uses only its first part as the selection (the ComboBoxEx adapter uses
                        // the whole value).
                        var list = obj.ToString().SplitRemoveEmpty(",").ToList();
                        if (list.Count > 1)
                            list.RemoveAt(0);
                        combo.Items.AddRange(list.ToArray());
                        return ApplyControlData(ctrl, obj);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 加载指定控件的值
        /// </summary>
        /// <param name="control">要显示值的控件</param>
        public virtual bool LoadComboBoxData(Control control)
        {
            if (control == null) return false;
            // The control is looked up again by its Name in FormControls, so a control outside
            // that walk is not loaded. Neither is a control sharing its name with an earlier one.
            return LoadComboBoxData(control.Name);
        }

        /// <summary>
        /// 加载窗体数据
        /// <para>内部依赖于提供配置服务</para>
        /// </summary>
        public virtual bool LoadConfig()
        {
            // Delegates to LoadFormData, so a subclass overriding LoadFormData changes LoadConfig
            // as well.
            return LoadFormData();
        }

        /// <summary>
        /// 返回本配置提供模块相关的配置组合
        /// <para>返回 值类型的 键值对集合，若未读出到数据，则返回 空</para>
        /// </summary>
        /// <remarks>
        /// 从指定的键读取配置，若改键有改配置提供模块相关的配置数据，则返回他们，否则返回 空
        /// </remarks>
        public virtual Dictionary<string, object> LoadConfigFrom()
        {
            var configName = ConfigName;
            // All values of one form live under one key, the runtime type's full name; null means
            // nothing has been saved for this form yet.
            if (Configration.ContainsKey(configName))
            {
                return Configration.GetObjectT<Dictionary<string, object>>(configName);
            }
            return null;
        }

        /// <summary>
        /// 返回指定 名称 的配置数据组合
        /// </summary>
        /// <param name="strConfigName">指定的配置名称</param>
        public virtual Dictionary<string, object> LoadConfigFrom(string strConfigName)
        {
            if (Configration.ContainsKey(strConfigName))
            {
                // Unlike the parameterless overload, the stored value is taken with an as-cast, so
                // anything that is not a Dictionary<string, object> gives null.
                return Configration[strConfigName] as Dictionary<string, object>;
            }
            return null;
        }

        /// <summary>
        /// 加载全部
        /// </summary>
        public virtual bool LoadFormData()
        {
            try
            {
                // Any exception while reading or applying becomes false. True means a stored
                // dictionary was found and SetFormData accepted it, not that every control was
                // set.
                var config = LoadConfigFrom();
                return config != null && SetFormData(config);
            }
            catch { return false; }
        }

        /// <summary>
        /// 加载指定项（配置文件中不存在返回false）
        /// </summary>
        /// <param name="strKey">ControlName</param>
        public virtual bool LoadFormData(string strKey)
        {
            // Returns false unless an entry exists for strKey and a control with that exact name
            // is in FormControls; otherwise the result is ApplyControlData's.
            var dic = LoadConfigFrom();
            if (dic != null)
            {
                var arr = FormControls;
                if (arr == null || arr.Length == 0) return false;
                if (dic.ContainsKey(strKey))
                {
                    var ctrl = FindControl<Control>(arr, strKey);
                    if (ctrl != null)
                    {
                        var obj = dic[strKey];
                        return ApplyControlData(ctrl, obj);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 加载数据到控件中
        /// </summary>
        /// <param name="control">要加载的控件</param>
        public virtual bool LoadFormData(Control control)
        {
            if (control == null) return false;
            return LoadFormData(control.Name);
        }

        /// <summary>
        /// 半自动加载指定窗口的值（半自动获取key，手动指定windows下的全部控件）
        /// </summary>
        /// <param name="strDetailName">窗口指定唯一名称</param>
        /// <param name="controls">控件数组</param>
        public bool LoadFormDataDetails(string strDetailName, params Control[] controls)
        {
            try
            {
                // Must match the key SaveFormDataDetails builds: for a form of type
                // App.OptionsForm and strDetailName "Query" it is "App.OptionsForm_Query".
                var strKey = ConfigName + "_" + strDetailName;
                var config = LoadConfigFrom(strKey);
                // Only the given controls are searched, so stored keys for controls not passed in
                // are ignored.
                return config != null && SetFormData(controls, config);
            }
            catch { return false; }
        }

        /// <summary>
        /// 自动注册数据适配器
        /// <para>由构造函数调用进行注册</para>
        /// <para>默认注册的工具如下：</para>
        /// <para>=ComboBoxDataAdapter、ComboBoxExDataAdapter、DataGridViewDataAdapter、TextBoxDataAdapter</para>
        /// </summary>
        private void RegistAdapters()
        {
            // 自动注册，注册加载到列表的适配控件
            RegistCtrlDataAdapter(new ComboBoxDataAdapter());
            // Each call replaces any adapter with the same ControlType, so if two of these
            // reported the same type the later one would stay.
            RegistCtrlDataAdapter(new ComboBoxExDataAdapter());
            RegistCtrlDataAdapter(new DataGridViewDataAdapter());
            RegistCtrlDataAdapter(new TextBoxDataAdapter());
        }

        /// <summary>
        /// 注册特定的数据适配控件
        /// </summary>
        /// <param name="adapter">数据适配对象</param>
        /// <returns></returns>
        public bool RegistCtrlDataAdapter(IControlDataAdapter adapter)
        {
            // Null adapters, or adapters without a ControlType, are rejected with false because
            // lookups match on that type.
            if (adapter == null || adapter.ControlType == null) return false;
            // At most one adapter exists per ControlType: an existing one for the same type is
            // removed and the new one appended, so the last registration for a type is the one
            // used.
            if (CtrlDataAdapters.Count > 0)
            {
                IControlDataAdapter oldAdapter = null;
                foreach (var item in CtrlDataAdapters)
                {
                    if (item.ControlType == adapter.ControlType)
                    {
                        oldAdapter = item;
                        break;
                    }
                }
                if (oldAdapter != null) CtrlDataAdapters.Remove(oldAdapter);
            }
            CtrlDataAdapters.Add(adapter);
            return true;
        }

        /// <summary>
        /// 把界面控件数据存储到配置文件
        /// </summary>
        public virtual bool SaveConfig()
        {
            return SaveFormData();
        }

        /// <summary>
        /// 更新配置 的 指定值
        /// <para>内部依赖于提供配置服务</para>
        /// <para>替换原有的控件配置</para>
        /// </summary>
        /// <param name="configs">参数集 键值对</param>
        public virtual bool SaveConfigTo(Dictionary<string, object> configs)
        {
            var configName = ConfigName;
            // Overwrites everything stored under ConfigName, so keys not in configs are gone
            // afterwards.
            Configration[configName] = configs;
            return true;
        }

        /// <summary>
        /// 添加 指定值 到指定 名称 的配置 中存储
        /// </summary>
        /// <param name="strConfigName">值 名称</param>
        /// <param name="configs">配置值</param>
        /// <returns></returns>
        public virtual bool SaveConfigTo(string strConfigName, Dictionary<string, object> configs)
        {
            Configration[strConfigName] = configs;
            return true;
        }

        /// <summary>
        /// 全自动保存所有控件数据及窗体位置、大小到配置文件(键为控件名称)
        /// </summary>
        public virtual bool SaveFormData()
        {
            try
            {
                var dic = GetFormData();
                // An empty result saves nothing and returns false, so position and size are not
                // stored for a form with no named, handled controls.
                if (dic != null && dic.Count > 0)
                {
                    // Added only if no control already produced this key. For a form at (100, 50)
                    // with two screens and a 1920x1080 primary screen the entry is [100, 50, 2,
                    // 3000].
                    if (!dic.ContainsKey(FormLocationKey))
                    {
                        var sc = Screen.PrimaryScreen;
                        dic.Add(FormLocationKey, new int[] { this.Location.X, this.Location.Y, Screen.AllScreens.Length, sc.Bounds.Width + sc.Bounds.Height });
                    }
                    if (!dic.ContainsKey(FormSizeKey))
                    {
                        dic.Add(FormSizeKey, new int[] { this.Size.Width, this.Size.Height });
                    }
                    return SaveConfigTo(dic);
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 半自动保存指定的控件数据到配置文件(键为控件名称)
        /// <para>备注：此方法为复杂界面1对1存储匹配的方法，如一个窗口的【记录查询列表】、【记录查询表单】、【缓存列表】</para>
        /// </summary>
        /// <param name="strDetailName">窗口指定唯一名称</param>
        /// <param name="controls">要操作的控件数组</param>
        /// <returns></returns>
        public bool SaveFormDataDetails(string strDetailName, params Control[] controls)
        {
            try
            {
                var strKey = ConfigName + "_" + strDetailName;
                var dic = GetFormData(controls);
                // Short-circuits: a null or empty dictionary returns false without writing.
                return dic != null && dic.Count > 0 && SaveConfigTo(strKey, dic);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 创建界面控件与给定的值键名相吻合的读取相应值
        /// </summary>
        /// <param name="formData">参数集 名称 对应的 名称|字符串值 的键值对集合</param>
        /// <returns></returns>
        public virtual bool SetFormData(Dictionary<string, object> formData)
        {
            return SetFormData(FormControls, formData);
        }

        /// <summary>
        /// 设置指定的控件数组值
        /// </summary>
        /// <param name="controls">控件数组</param>
        /// <param name="formData">值集合</param>
        /// <returns></returns>
        public bool SetFormData(Control[] controls, Dictionary<string, object> formData)
        {
            try
            {
                // Returns false for missing controls or data. Otherwise the result is true, even
                // if no key matched a control or ApplyControlData returned false.
                if (controls == null || controls.Length == 0) return false;
                if (formData == null) return false;
                foreach (var kv in formData)
                {
                    // Keys with no control of that name, such as FormOldLocation and FormSize on
                    // most forms, are skipped.
                    var ctrl = FindControl<Control>(controls, kv.Key);
                    if (ctrl != null)
                    {
                        ApplyControlData(ctrl, kv.Value);
                    }
                }
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// 验证 参数集 的格式是否合法（由下游提供服务的子类实现重写，默认返回真）
        /// </summary>
        public virtual bool ValidateConfig()
        {
            return true;
        }
        #endregion

        #endregion

        #region 属性

        /// <summary>
        /// 缓存的提供管理配置服务接口对象的实例成员
        /// </summary>
        public virtual Dictionary<string, object> CacheConfigs { get { return this.LoadConfigFrom(); } }

        /// <summary>
        /// 【提供配置服务模块】配置名称，用于在管理配置服务中唯一的定位的管理的类型的名称
        /// </summary>
        public virtual string ConfigName
        {
            // Because this is the runtime type's full name, each subclass gets its own entry.
            // Renaming or moving the form class changes the key, so earlier saved values are no
            // longer found.
            get { return this.GetType().FullName; }
        }

        /// <summary>
        /// 提供配置服务接口成员的实例成员
        /// </summary>
        protected IConfigFile Configration
        {
            // All instances share the store returned by ConfigSupport.Default; the keys built from
            // ConfigName keep their entries apart.
            get { return ConfigSupport.Default; }
        }

        /// <summary>
        /// 返回其拥有的数据自适应器数组
        /// </summary>
        public virtual IControlDataAdapter[] ControlDataAdapters
        {
            // Returns a copy, so callers can iterate it while adapters are registered or cleared.
            get { return CtrlDataAdapters.ToArray(); }
        }

        /// <summary>
        /// 控件数据适配器，负责从控件中提取控件数据，或是把数据写入到控件中
        /// </summary>
        private List<IControlDataAdapter> CtrlDataAdapters
        {
            get
            {
                if (listCtrlDataAdapters == null)
                {
                    listCtrlDataAdapters = new List<IControlDataAdapter>();
                }
                return listCtrlDataAdapters;
            }
        }

        /// <summary>
        /// 模块中配置数据类型提供服务
        /// </summary>
        public IFormDataProvide DataProvide
        {
            get { return this; }
        }

        /// <summary>
        /// 返回窗口上所有需处理的控件，默认为所有控件，被虚方法自动调用
        /// </summary>
        public virtual Control[] FormControls
        {
            get
            {
                var ret = new List<Control>();
                // Walks the tree on every access; since GetFormControls is virtual, a subclass can
                // change which controls are saved and loaded.
                GetFormControls(this, ret);
                return ret.ToArray();
            }
        }

        #endregion
    }
}
