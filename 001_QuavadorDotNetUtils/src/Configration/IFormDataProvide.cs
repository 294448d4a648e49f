/*
 * Extends IConfigProvide to tie configuration to Windows Forms controls. It registers
 * IControlDataAdapter instances and declares methods to read and apply single control values, to
 * convert whole control sets to and from string-keyed maps, and to save or load named subsets of
 * controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QUAVADOR.DotNetUtils.Configration
{
    public interface IFormDataProvide:IConfigProvide
    {
        bool ApplyControlData(Control control, Object value);

        void ClearCtrlDataAdapter();

        CtrlDataResult GetControlData(Control control);

        Dictionary<String, Object> GetFormData();

        Dictionary<String, Object> GetFormData(Control[] controls);

        bool LoadFormData();

        bool LoadFormDataDetails(string strDetailName, params Control[] controls);

        bool RegistCtrlDataAdapter(IControlDataAdapter adapter);

        bool SaveFormData();

        bool SaveFormDataDetails(string strDetailName, params Control[] controls);

        bool SetFormData(Dictionary<String, Object> formData);

        bool SetFormData(Control[] controls, Dictionary<String, Object> formData);

        IControlDataAdapter[] ControlDataAdapters { get; }

        IFormDataProvide DataProvide { get; }

        Control[] FormControls { get; }
    }
}
