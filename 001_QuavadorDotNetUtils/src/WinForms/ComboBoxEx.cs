/*
 * An editable combo box that keeps up to ten recently typed entries per form and control, and can
 * limit input to numbers inside optional bounds. When its handle is created it records its owner
 * form and loads saved history from a config provider into both the history list and the drop-down
 * items. Each focus loss clamps the numeric value and then records the text. Handle destruction
 * writes the history back. BeginLoad and EndLoad bracket bulk item loading so SelectedIndexChanged
 * is held back. History work runs only when AllowCacheHistoryData is set and the style is not
 * DropDownList.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUAVADOR.DotNetUtils.Configration;

namespace QUAVADOR.DotNetUtils.WinForms
{
    /// <summary>
    /// 下拉框，，支持历史数据
    /// </summary>
    public class ComboBoxEx : ComboBox
    {
        /// <summary>
        /// Gate read by OnSelectedIndexChanged. It is false only between BeginLoad and EndLoad.
        /// </summary>
        private bool m_AllowFireSelectedIndexChanged;
        /// <summary>
        /// Owner form captured when the handle is created. HistoryConfigName falls back to it when
        /// FindForm later returns null.
        /// </summary>
        private Form m_CacheOwnerForm = null;

        /// <summary>
        /// 是允许 SelectedIndexChanged事件
        /// </summary>
        /// <value><c>true</c> if [allow fire selected index changed]; otherwise, <c>false</c>.</value>
        public bool AllowFireSelectedIndexChanged
        {
            get { return m_AllowFireSelectedIndexChanged; }
            set { m_AllowFireSelectedIndexChanged = value; }
        }

        /// <summary>
        /// Oldest entry first, so RemoveAt(0) evicts the oldest. Created on first use through
        /// HistoryItems.
        /// </summary>
        private List<string> m_HistoryItems;
        /// <summary>
        /// With 10 entries stored, an eleventh drops the entry at index 0 before it is appended.
        /// </summary>
        private const int MaxHistoryCount = 10;

        public ComboBoxEx()
        {
            this.HistoryDataCacheName = null;
            this.NumberOnly = false;
            // Events start enabled, so selection changes raise SelectedIndexChanged until
            // BeginLoad is called.
            this.m_AllowFireSelectedIndexChanged = true;
        }

        /// <summary>
        /// 开始加载如下拉列表的数据，加载该数据的时候让其不触发SelectedIndexChanged
        /// </summary>
        public void BeginLoad()
        {
            // Stays false until EndLoad runs; without that call, later selection changes never
            // reach subscribers.
            this.m_AllowFireSelectedIndexChanged = false;
        }

        /// <summary>
        /// Called on every focus loss after ValidateMaxMinValue, so a clamped number is what gets
        /// recorded.
        /// </summary>
        private void CacheHistoryData()
        {
            if (DropDownStyle != ComboBoxStyle.DropDownList && AllowCacheHistoryData)
            {
                string newString = string.Empty;
                // In number-only mode the parsed value is stored rather than the raw text, so "
                // 3.50" is recorded as "3.5".
                if (NumberOnly && Value.HasValue)
                    newString = Value.Value.ToString();
                else
                    newString = Text.Trim();

                // Skips empty text, text matching any drop-down item's string form (loaded history
                // included), and text already in history. New entries are not added to Items, so
                // they appear in the list only after the next load.
                if (newString.Length > 0 && StringItems.IndexOf(newString) < 0 && HistoryItems.IndexOf(newString) < 0)
                {
                    if (HistoryItems.Count >= MaxHistoryCount)
                        HistoryItems.RemoveAt(0);
                    HistoryItems.Add(newString);
                }
            }
        }

        /// <summary>
        /// 结束加载数据（调用前面的开始加载时调用该方法）
        /// </summary>
        public void EndLoad()
        {
            this.m_AllowFireSelectedIndexChanged = true;
        }

        private void LoadHistoryData()
        {
            if (DropDownStyle != ComboBoxStyle.DropDownList && AllowCacheHistoryData)
            {
                // The key combines the form's type name with the cache name; the provider is the
                // form itself when it implements IConfigProvide.
                var htvalue = ConfigProvide.LoadConfigFrom(HistoryConfigName);

                if (htvalue != null && htvalue.ContainsKey("HistoryItems"))
                {
                    // Expects the string[] shape written by SaveHistoryData; a value of any other
                    // type is ignored.
                    string[] strArray = htvalue["HistoryItems"] as string[];
                    if (strArray != null)
                    {
                        // Replaces the in-memory history rather than merging, so saved entries are
                        // not duplicated in HistoryItems.
                        HistoryItems.Clear();
                        HistoryItems.AddRange(strArray);
                        Items.AddRange(strArray);
                    }
                }
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // The form must be cached before loading, because HistoryConfigName may need it as a
            // fallback.
            m_CacheOwnerForm = FindForm();
            LoadHistoryData();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Saves while the control may still be on its form; SaveHistoryData empties the
            // in-memory list afterwards.
            SaveHistoryData();
            base.OnHandleDestroyed(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!NumberOnly)
            {
                base.OnKeyPress(e);
                return;
            }

            // May set e.Handled to reject the key; base.OnKeyPress still raises KeyPress for
            // subscribers afterwards.
            NumbericValidate.OnKeyPress(this, e, MinValue, MaxValue);
            base.OnKeyPress(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Clamping runs even when NumberOnly is false, but only when MinValue or MaxValue is
            // set.
            ValidateMaxMinValue();
            CacheHistoryData();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // A suppressed call skips the base entirely, so subscribers never see that change, not
            // even after EndLoad.
            if (this.m_AllowFireSelectedIndexChanged)
            {
                base.OnSelectedIndexChanged(e);
            }
        }

        private void SaveHistoryData()
        {
            // Nothing is written when history is empty, so an existing saved list is left as it
            // was.
            if (DropDownStyle != ComboBoxStyle.DropDownList && AllowCacheHistoryData && HistoryItems.Count > 0)
            {
                IConfigProvide provide = ConfigProvide;
                var values = new Dictionary<string, object>();
                // Stored under "HistoryItems" as a string[], which is the shape LoadHistoryData
                // reads back.
                values.Add("HistoryItems", HistoryItems.ToArray());

                provide.SaveConfigTo(HistoryConfigName, values);

                HistoryItems.Clear();
            }
        }

        /// <summary>
        /// Unparsable or empty text is replaced by MinValue, or by MaxValue when there is no
        /// minimum. Values out of range are clamped. With MinValue 1 and MaxValue 100, "150"
        /// becomes "100" and "abc" becomes "1". With no bounds set, the text is never changed.
        /// </summary>
        private void ValidateMaxMinValue()
        {
            var value = Value;
            if (!value.HasValue)
            {
                if (MinValue.HasValue)
                {
                    Text = MinValue.Value.ToString();
                    return;
                }
                if (MaxValue.HasValue)
                {
                    Text = MaxValue.Value.ToString();
                }
            }
            else if (MinValue.HasValue && value < MinValue)
            {
                Text = MinValue.Value.ToString();
            }
            else if (MaxValue.HasValue && value > MaxValue)
            {
                Text = MaxValue.Value.ToString();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow cache history data].
        /// </summary>
        /// <value><c>true</c> if [allow cache history data]; otherwise, <c>false</c>.</value>
        public bool AllowCacheHistoryData { get; set; }

        /// <summary>
        /// Prefers the owner form when it implements IConfigProvide; otherwise it uses
        /// BaseConfigProvide.Default.
        /// </summary>
        private IConfigProvide ConfigProvide
        {
            get
            {
                var configProvide = this.FindForm() as IConfigProvide;
                if (configProvide == null)
                {
                    configProvide = BaseConfigProvide.Default;
                }
                return configProvide;
            }
        }

        /// <summary>
        /// For a form of type App.MainForm and a control named cbCity, the key is
        /// "App.MainForm_cbCity_History". With HistoryDataCacheName set to "City" it is
        /// "App.MainForm_City_History", so controls on one form type that share a cache name share
        /// one history.
        /// </summary>
        private string HistoryConfigName
        {
            get
            {

                Form form = this.FindForm();
                if (form == null)
                {
                    form = this.m_CacheOwnerForm;
                }
                string formTypeName = form.GetType().FullName;
                string historyDataCacheName = HistoryDataCacheName;
                if ((historyDataCacheName == null) || (historyDataCacheName.Trim().Length <= 0))
                {
                    historyDataCacheName = Name + "_History";
                }
                else
                {
                    historyDataCacheName = historyDataCacheName + "_History";
                }
                return (formTypeName + "_" + historyDataCacheName);
            }
        }

        /// <summary>
        /// Gets or sets the name of the history data cache.
        /// </summary>
        /// <value>The name of the history data cache.</value>
        public string HistoryDataCacheName { get; set; }

        private List<string> HistoryItems
        {
            get
            {
                if (m_HistoryItems == null)
                {
                    m_HistoryItems = new List<string>();
                }
                return m_HistoryItems;
            }
        }

        /// <summary>
        /// Gets or sets the max value.
        /// </summary>
        /// <value>The max value.</value>
        public double? MaxValue { get; set; }

        /// <summary>
        /// Gets or sets the min value.
        /// </summary>
        /// <value>The min value.</value>
        public double? MinValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [number only].
        /// </summary>
        /// <value><c>true</c> if [number only]; otherwise, <c>false</c>.</value>
        public bool NumberOnly { get; set; }

        /// <summary>
        /// Rebuilt from Items on every access, so duplicate checks always see the current list.
        /// </summary>
        private List<string> StringItems
        {
            get
            {
                var items = new List<string>();
                foreach (object item in Items)
                {
                    items.Add(item.ToString());
                }
                return items;
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public double? Value
        {
            // Parses with the current culture and returns null for text that does not parse. The
            // setter writes an empty string for null, because a null nullable formats as "".
            get
            {
                double result = 0;
                if (Double.TryParse(Text.Trim(), out result))
                    return result;
                return null;
            }
            set { Text = value.ToString(); }
        }
    }
}
