using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

using QUAVADOR.DotNetUtils.Extend;

namespace QUAVADOR.RevitUtils.Extends
{
    /// <summary>
    /// 参数扩展类
    /// </summary>
    public static class ParameterExtend
    {
        /// <summary>
        /// 设置参数的Id为空
        /// </summary>
        /// <param name="para"></param>
        /// <returns></returns>
        public static bool SetParaNullId(this Parameter para)
        {
            // InvalidElementId is the value written, and no storage-type check is made, so this
            // relies on the caller passing a parameter that stores an ElementId.
            ElementId id = ElementId.InvalidElementId;
            if (!para.IsReadOnly)
            {
                para.Set(id);

                // true is returned once Set has been called and the bool that Set returns is not
                // consulted, so a read-only parameter is the only case reported as false.
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取参数名称
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static string GetName(this Parameter p)
        {
            // Any exception while reading Definition.Name becomes null, including the one raised
            // when Definition is null. FindParameterIgnoreCase relies on this so that one
            // unreadable parameter does not abort a whole scan.
            try
            {
                return p.Definition.Name;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 获取参数值
        /// </summary>
        /// <param name="parameter">参数对象</param>
        /// <returns>参数值</returns>
        public static object GetParameterValue(this Parameter parameter)
        {
            // A null parameter yields null rather than an exception, so GetParameterObject can
            // pass the unchecked result of get_Parameter straight in.
            if (parameter == null)
            {
                return null;
            }
            else
            {
                // The runtime type of the result follows the storage type. Double storage gives a
                // double, Integer and ElementId storage give an int, and String and None storage
                // give a string. Any other storage value reaches the final null.
                switch (parameter.StorageType)
                {
                    case StorageType.Double:
                        return parameter.AsDouble();//parameter.AsValueString() 得到的是 1800 mm 
                    case StorageType.ElementId:
                        // Only the integer form of the id is returned, so a caller that needs an
                        // ElementId must build one again; GetParameterElementId returns the
                        // ElementId itself.
                        return parameter.AsElementId().IntegerValue;
                    case StorageType.Integer:
                        return parameter.AsInteger();
                    case StorageType.None:
                        // None storage has no typed getter here, so the formatted display text
                        // from AsValueString is returned instead.
                        return parameter.AsValueString();
                    case StorageType.String:
                        return parameter.AsString();
                }
                return null;
            }
        }

        /// <summary>
        /// 获取参数值
        /// </summary>
        /// <param name="parameter">参数对象</param>
        /// <returns>参数值</returns>
        public static double GetParameterDouble(this Parameter parameter)
        {
            // Null and any non-Double storage both give 0, so a stored 0.0 cannot be told apart
            // from a missing or mismatched parameter.
            if (parameter == null)
                return 0;
            else if (parameter.StorageType == StorageType.Double)
            {
                return parameter.AsDouble();
            }

            return 0.0;
        }

        /// <summary>
        /// 获取双精度参数值(单位：mm)
        /// </summary>
        /// <param name="parameter">参数对象</param>
        /// <returns>参数值</returns>
        public static double GetParameterDoubleMm(this Parameter parameter)
        {
            // The raw double from GetParameterDouble goes through DoubleExtend.FromApi and then
            // Round. A null or non-Double parameter therefore enters the conversion as 0 rather
            // than failing.
            return DoubleExtend.FromApi(parameter.GetParameterDouble()).Round();
        }

        /// <summary>
        /// 获取参数值
        /// </summary>
        /// <param name="parameter">参数对象</param>
        /// <returns>参数值</returns>
        public static ElementId GetParameterElementId(this Parameter parameter)
        {
            // InvalidElementId is the result for null and for non-ElementId storage, and it is the
            // value that the Element overloads and GetParameterElement test for.
            if (parameter == null)
                return ElementId.InvalidElementId;
            else if (parameter.StorageType == StorageType.ElementId)
            {
                return parameter.AsElementId();
            }

            return ElementId.InvalidElementId;
        }

        /// <summary>
        /// 获取参数值
        /// </summary>
        /// <param name="parameter">参数对象</param>
        /// <returns>参数值</returns>
        public static int GetParameterInteger(this Parameter parameter)
        {
            // As in GetParameterDouble, 0 stands alike for a null parameter, a non-Integer
            // parameter and a stored zero.
            if (parameter == null)
                return 0;
            if (parameter.StorageType == StorageType.Integer)
            {
                return parameter.AsInteger();
            }

            return 0;
        }

        /// <summary>
        /// 获取参数值
        /// </summary>
        /// <param name="parameter">参数对象</param>
        /// <returns>参数值</returns>
        public static string GetParameterNone(this Parameter parameter)
        {
            // The empty string is the result for null and for every storage type other than None;
            // for None the display text from AsValueString is returned.
            if (parameter == null)
                return "";
            if (parameter.StorageType == StorageType.None)
            {
                return parameter.AsValueString();
            }

            return "";
        }

        /// <summary>
        /// 获取参数值
        /// </summary>
        /// <param name="parameter">参数对象</param>
        /// <returns>参数值</returns>
        public static string GetParameterString(this Parameter parameter)
        {
            // String storage returns AsString, and every other storage type falls through to
            // AsValueString. A Double parameter therefore comes back as its formatted display text
            // rather than its raw value.
            if (parameter == null)
            {
                return "";
            }
            else if (parameter.StorageType == StorageType.String)
            {
                return parameter.AsString();
            }

            return parameter.AsValueString();
        }

        /// <summary>
        /// 设置参数的值
        /// </summary>
        /// <param name="parameter">参数对象</param>
        /// <param name="value">参数值</param>
        public static void SetParameterValue(this Parameter parameter, object value)
        {
            // A read-only parameter is skipped without any signal. This method returns nothing,
            // unlike the Element-level setters, so a caller cannot tell whether the write
            // happened.
            if (parameter.IsReadOnly)
                return;

            switch (parameter.StorageType)
            {
                case StorageType.Double:
                    parameter.Set(Convert.ToDouble(value));
                    break;
                case StorageType.ElementId:
                    // This is a direct cast, so the value must already be an ElementId; any other
                    // object, such as an int id, throws InvalidCastException.
                    parameter.Set((ElementId)value);
                    break;
                case StorageType.Integer:
                    // Convert.ToInt32 rounds a fractional input to the nearest integer and sends
                    // halves to the even neighbour, so 2.5 becomes 2 and 3.5 becomes 4.
                    parameter.Set(Convert.ToInt32(value));
                    break;
                case StorageType.None:
                    // SetValueString parses display text, so the value is read as a string in the
                    // parameter's display format rather than as a raw number.
                    parameter.SetValueString(value as string);
                    break;
                case StorageType.String:
                    // ToString lets any object be written to text storage; for example, the int 42
                    // is stored as "42".
                    parameter.Set(value.ToString());
                    break;
            }

            return;
        }

        /// <summary>
        /// 按名称查找参数，错误返回null
        /// </summary>
        /// <param name="parameters">参数集</param>
        /// <param name="name">名称</param>
        /// <returns>参数</returns>
        public static Parameter FindParameter(this ParameterSet parameters, string name)
        {
            // Returns the first parameter, in the set's enumeration order, whose Definition.Name
            // equals the name exactly and case-sensitively; List.Find gives null when nothing
            // matches. When several parameters share a name only the first is seen, while
            // FindParameters returns them all.
            return parameters.ToList<Parameter>().Find(p => p.Definition.Name == name);
        }

        /// <summary>
        /// 修改实例参数Int值
        /// </summary>
        /// <param name="elem">构件</param>
        /// <param name="parameterName">参数名</param>
        /// <param name="value">参数值</param>
        /// <returns>修改是否成功</returns>
        public static bool SetParameter(this Element elem, string parameterName, int value)
        {
            // Only an exact name is looked up, so a name with different letter case returns false
            // here, whereas the double overload retries case-insensitively.
            ParameterSet paras = elem.Parameters;
            Parameter para = paras.FindParameter(parameterName);
            if (para == null)
            {
                return false;
            }

            // The read-only test comes before the type test, so a read-only parameter of the wrong
            // type returns false instead of throwing.
            if (!para.IsReadOnly)
            {
                StorageType parameterType = para.StorageType;
                // A writable parameter whose storage is not Integer throws instead of returning
                // false, so false means only that the parameter was not found or is read-only. For
                // example, calling this with the name of a writable Double parameter throws.
                if (parameterType != StorageType.Integer)
                {
                    throw new Exception("The types of value and parameter are different!");
                }
                para.Set(value);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 修改实例参数Double值
        /// </summary>
        /// <param name="elem">构件</param>
        /// <param name="parameterName">参数名</param>
        /// <param name="value">参数值</param>
        /// <returns>修改是否成功</returns>
        public static bool SetParameter(this Element elem, string parameterName, double value)
        {
            // Unlike the int, string and ElementId overloads that take a name, this one tries an
            // exact match first and then a case-insensitive match.
            ParameterSet paras = elem.Parameters;
            Parameter para = paras.FindParameter(parameterName);
            if (para == null)
            {
                // This is reached only when the exact match failed. If several names differ only
                // in letter case, the first in set order is used.
                para = paras.FindParameterIgnoreCase(parameterName);
                if (para == null)
                    return false;
            }

            // The value is written as given; millimetre input goes through SetParameterMm, which
            // applies ToApi before calling here.
            if (!para.IsReadOnly)
            {
                StorageType parameterType = para.StorageType;
                if (parameterType != StorageType.Double)
                {
                    throw new Exception("The types of value and parameter are different!");
                }
                para.Set(value);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 按名称查找参数，忽略大小写,错误返回null
        /// </summary>
        /// <param name="parameters">参数集</param>
        /// <param name="name">名称</param>
        /// <returns>参数</returns>
        public static Parameter FindParameterIgnoreCase(this ParameterSet parameters, string name)
        {
            // string.Compare with ignoreCase set to true compares culture-sensitively without
            // regard to case. Going through GetName means a parameter whose name cannot be read
            // gives null, and a null name matches only a null search name.
            return parameters.ToList<Parameter>().Find(p => string.Compare(p.GetName(), name, true) == 0);
        }

        /// <summary>
        /// 修改实例参数String值
        /// </summary>
        /// <param name="elem">构件</param>
        /// <param name="parameterName">参数名</param>
        /// <param name="value">参数值</param>
        /// <returns>修改是否成功</returns>
        public static bool SetParameterValue(this Element elem, string parameterName, string value)
        {
            // Every parameter with the exact name is collected, not just the first, so each
            // writable text parameter of that name receives the value.
            List<Parameter> lstPara = elem.Parameters.FindParameters(parameterName);
            if (lstPara.IsNullOrEmptyExt())
            {
                return false;
            }
            else
            {
                bool blnResult = false;
                // Read-only and non-String parameters are skipped without throwing, unlike in
                // SetParameter(string). For example, with two text parameters named A, one
                // read-only and one writable, the writable one is set and the call returns true.
                foreach (Parameter para in lstPara)
                {
                    if (!para.IsReadOnly)
                    {
                        StorageType parameterType = para.StorageType;
                        if (parameterType == StorageType.String)
                        {
                            // Set(string) stores the text raw, since display-text parsing does
                            // not apply to text parameters.
                            para.Set(value);

                            blnResult = true;
                        }
                    }
                }

                // true means at least one parameter was written. false covers both the case where
                // no parameter has the name and the case where every match was read-only or not
                // text.
                return blnResult;
            }
        }

        /// <summary>
        /// 修改实例参数String值
        /// </summary>
        /// <param name="elem">构件</param>
        /// <param name="parameterName">参数名</param>
        /// <param name="value">参数值</param>
        /// <returns>修改是否成功</returns>
        public static bool SetParameter(this Element elem, string parameterName, string value)
        {
            // This follows the same rules as the int overload: exact-name lookup, false when the
            // parameter is missing or read-only, and an exception for a writable non-String
            // parameter. Only the first parameter with the name is touched, while
            // SetParameterValue writes all of them.
            ParameterSet paras = elem.Parameters;
            Parameter para = paras.FindParameter(parameterName);
            if (para == null)
            {
                return false;
            }

            if (!para.IsReadOnly)
            {
                StorageType parameterType = para.StorageType;
                if (parameterType != StorageType.String)
                {
                    throw new Exception("The types of value and parameter are different!");
                }
                para.Set(value);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 修改实例参数ElementId值
        /// </summary>
        /// <param name="elem">构件</param>
        /// <param name="parameterName">参数名</param>
        /// <param name="value">参数值</param>
        /// <returns>修改是否成功</returns>
        public static bool SetParameter(this Element elem, string parameterName, ElementId value)
        {
            // The rules are the same for ElementId storage. Passing ElementId.InvalidElementId
            // writes the same value that SetParaNullId writes.
            ParameterSet paras = elem.Parameters;
            Parameter para = paras.FindParameter(parameterName);
            if (para == null)
            {
                return false;
            }

            if (!para.IsReadOnly)
            {
                StorageType parameterType = para.StorageType;
                if (parameterType != StorageType.ElementId)
                {
                    throw new Exception("The types of value and parameter are different!");
                }
                para.Set(value);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 修改参数的Int值
        /// </summary>
        /// <param name="elem">构件</param>
        /// <param name="paraIndex">Builtin参数Index</param>
        /// <param name="value">值</param>
        /// <returns>修改是否成功</returns>
        public static bool SetParameter(this Element elem, BuiltInParameter paraIndex, int value)
        {
            // get_Parameter finds the parameter by its built-in identity, so the result does not
            // depend on the displayed name or its letter case.
            Parameter para = elem.get_Parameter(paraIndex);
            if (para == null)        //如果不存在这个参数 退出
            {
                return false;
            }

            // As in the overloads that take a name, a read-only parameter returns false before the
            // storage type is checked.
            if (!para.IsReadOnly)
            {
                StorageType parameterType = para.StorageType;
                if (parameterType != StorageType.Integer)
                {
                    throw new Exception("The types of value and parameter are different!");
                }
                para.Set(value);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 修改参数的double值
        /// </summary>
        /// <param name="elem">构件</param>
        /// <param name="paraIndex">Builtin参数Index</param>
        /// <param name="value">值，长度赋值，以英尺为单位</param>
        /// <returns>修改是否成功</returns>
        public static bool SetParameter(this Element elem, BuiltInParameter paraIndex, double value)
        {
            // The double is written as given, with no conversion; SetParameterMm(BuiltInParameter)
            // is the entry point for millimetre input.
            Parameter para = elem.get_Parameter(paraIndex);
            if (para == null)        //如果不存在这个参数 退出
            {
                return false;
            }

            if (!para.IsReadOnly)
            {
                StorageType parameterType = para.StorageType;
                if (parameterType != StorageType.Double)
                {
                    throw new Exception("The types of value and parameter are different!");
                }
                para.Set(value);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 修改参数的String值
        /// </summary>
        /// <param name="elem">构件</param>
        /// <param name="paraIndex">Builtin参数Index</param>
        /// <param name="value">值</param>
        /// <returns>修改是否成功</returns>
        public static bool SetParameter(this Element elem, BuiltInParameter paraIndex, string value)
        {
            // A writable parameter whose storage is not String throws instead of returning false;
            // for example, a built-in parameter that stores an ElementId throws.
            Parameter para = elem.get_Parameter(paraIndex);
            if (para == null)        //如果不存在这个参数 退出
            {
                return false;
            }

            if (!para.IsReadOnly)
            {
                StorageType parameterType = para.StorageType;
                if (parameterType != StorageType.String)
                {
                    throw new Exception("The types of value and parameter are different!");
                }
                para.Set(value);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 修改参数的ElementId值
        /// </summary>
        /// <param name="elem">构件</param>
        /// <param name="paraIndex">Builtin参数Index</param>
        /// <param name="value">值</param>
        /// <returns>修改是否成功</returns>
        public static bool SetParameter(this Element elem, BuiltInParameter paraIndex, ElementId value)
        {
            // The same checks apply to ElementId storage. The value is not checked against the
            // document here.
            Parameter para = elem.get_Parameter(paraIndex);
            if (para == null)        //如果不存在这个参数 退出
            {
                return false;
            }

            if (!para.IsReadOnly)
            {
                StorageType parameterType = para.StorageType;
                if (parameterType != StorageType.ElementId)
                {
                    throw new Exception("The types of value and parameter are different!");
                }
                para.Set(value);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 修改实例参数值
        /// </summary>
        /// <param name="elem">构件</param>
        /// <param name="parameterName">参数名</param>
        /// <param name="value">mm值</param>
        /// <returns>修改是否成功</returns>
        public static bool SetParameterMm(this Element elem, string parameterName, double value)
        {
            // value.ToApi() converts the millimetre input before it reaches the double setter that
            // takes a name. This call therefore keeps that setter's case-insensitive retry and its
            // exception for non-Double storage.
            return elem.SetParameter(parameterName, value.ToApi());
        }

        /// <summary>
        /// 设置参数的mm值
        /// </summary>
        /// <param name="elem">构件</param>
        /// <param name="paraIndex">Builtin参数Index</param>
        /// <param name="value">mm值</param>
        /// <returns>修改是否成功</returns>
        public static bool SetParameterMm(this Element elem, BuiltInParameter paraIndex, double value)
        {
            // The same conversion is applied before delegating to the double setter that takes a
            // BuiltInParameter, so its false results and its exception still apply.
            return elem.SetParameter(paraIndex, value.ToApi());
        }

        /// <summary>
        /// 查找构件，公共参数
        /// </summary>
        /// <param name="elem">构件</param>
        /// <param name="name">参数名称</param>
        /// <returns>找到的参数</returns>
        public static Parameter GetParameter(this Element elem, string name)
        {
            // Matches the name exactly and case-sensitively, returning the first hit or null. The
            // readers below that take a name look the parameter up through here.
            ParameterSet parameters = elem.Parameters;
            return parameters.FindParameter(name);
        }

        /// <summary>
        /// 获取构件的共享参数
        /// </summary>
        /// <param name="elem">构件</param>
        /// <param name="name">参数名词</param>
        /// <returns>构件的共享参数</returns>
        public static Parameter GetSharedParameter(this Element elem, string name)
        {
            // A name alone can match both shared and non-shared parameters, so the GUID of the
            // shared definition is what finally selects one.
            List<Parameter> parameters = elem.GetParameters(name).ToList<Parameter>();
            List<Parameter> shareParameters = parameters.FindAll(p => p.IsShared == true);

            Definition definition = null;
            // ExistDefinition fills definition by ref when it returns true. The lookup reads UiApp
            // from ExternalDataWrapper.Current, so that wrapper must be set up before this method
            // runs.
            if (SharedParameterExtend.ExistDefinition(ExternalDataWrapper.Current.UiApp, name, ref definition))
            {
                ExternalDefinition exDefiniton = definition as ExternalDefinition;
                if (parameters.Count > 0)
                {
                    // Matching by GUID returns only the parameter bound to that exact shared
                    // definition, and a shared parameter with the same name but another definition
                    // is ignored. The first match wins, and null is returned when no definition is
                    // found or no parameter matches.
                    List<Parameter> findParameters = shareParameters.FindAll(p => p.GUID == exDefiniton.GUID);
                    if (findParameters.Count > 0)
                        return findParameters[0];
                }
            }

            return null;
        }

        /// <summary>
        /// 获取构件的参数列表
        /// </summary>
        /// <param name="elem">构件</param>
        /// <param name="name">参数名称</param>
        /// <returns>找到的参数列表</returns>
        public static List<Parameter> GetParameters(this Element elem, string name)
        {
            // Returns every exact-name match as a list, which is empty rather than null when
            // nothing matches.
            ParameterSet parameters = elem.Parameters;
            return parameters.FindParameters(name);
        }

        /// <summary>
        /// 寻找指定名称的参数
        /// </summary>
        /// <param name="parameters">参数集合</param>
        /// <param name="name">参数名称</param>
        /// <returns>找到的参数列表</returns>
        public static List<Parameter> FindParameters(this ParameterSet parameters, string name)
        {
            // FindAll returns a new list in the set's enumeration order, empty when no parameter
            // has the name.
            return parameters.ToList<Parameter>().FindAll(p => p.Definition.Name == name);
        }

        /// <summary>
        /// 查找构件，公共参数 忽略大小写
        /// </summary>
        /// <param name="elem">构件</param>
        /// <param name="name">参数名称</param>
        /// <returns>找到的参数</returns>
        public static Parameter GetParameterIgnoreCase(this Element elem, string name)
        {
            // This is the case-insensitive counterpart of GetParameter(name) and returns the first
            // match in set order.
            ParameterSet parameters = elem.Parameters;
            return parameters.FindParameterIgnoreCase(name);
        }

        /// <summary>
        /// 得到指定参数是只读还是可写
        /// </summary>
        /// <param name="id">参数的BuiltinParameter</param>
        /// <returns>true 只读 false 可写</returns>
        public static bool GetParameterReadOnly(this Element elem, BuiltInParameter id)
        {
            // IsReadOnly is read directly from the result of get_Parameter, so the element is
            // expected to have that parameter; ExsitsParameter(BuiltInParameter) can check this
            // first.
            bool result = false;
            Parameter param = elem.GetParameter(id);
            result = param.IsReadOnly;

            return result;
        }

        /// <summary>
        /// 获取BulitParameter的StorageType
        /// </summary>
        /// <param name="id">BultinParameter</param>
        /// <returns>返回指定参数的类型</returns>
        public static StorageType GetParameterStorageType(this Element elem, BuiltInParameter id)
        {
            // None also serves as the result for a missing parameter, so a caller cannot tell an
            // absent parameter from one whose storage really is None.
            StorageType result = StorageType.None;

            // ExsitsParameter and GetParameter both call get_Parameter, so the lookup runs twice
            // when the parameter exists.
            if (elem.ExsitsParameter(id))
            {
                Parameter param = elem.GetParameter(id);
                result = param.StorageType;
            }

            return result;
        }

        /// <summary>
        /// 获取参数的Parameter对象,非读写权限
        /// </summary>
        /// <param name="id">id参数</param>
        /// <returns>Parameter对象</returns>
        public static Parameter GetParameter(this Element elem, BuiltInParameter id)
        {
            // get_Parameter returns null when the element has no such parameter, and the
            // Parameter-level readers turn that null into their fallback values.
            return elem.get_Parameter(id);
        }

        /// <summary>
        /// 获取构件的参数列表属性
        /// </summary>
        /// <param name="elem">构件</param>
        /// <returns>参数列表属性</returns>
        public static List<Parameter> GetParameters(this Element elem)
        {
            // Turns the whole ParameterSet into a List so List methods such as Find and FindAll
            // can be used on it.
            return elem.Parameters.ToList<Parameter>();
        }

        /// <summary>
        /// 根据构件的参数组名称获取参数列表
        /// </summary>
        /// <param name="elem">构件</param>
        /// <param name="group">参数组名称</param>
        /// <param name="blnReadOnly">true--获取只读参数,false--获取可写的参数</param>
        /// <returns>匹配的参数列表</returns>
        public static List<Parameter> GetParameters(this Element elem, BuiltInParameterGroup group, bool blnReadOnly)
        {
            // null is returned only if the group lookup yields null; otherwise the result is a
            // list, possibly empty.
            List<Parameter> lstResult = null;
            List<Parameter> lstParameters = elem.GetParameters(group);
            if (lstParameters != null)
            {
                lstResult = new List<Parameter>();
                foreach (Parameter p in lstParameters)
                {
                    // The flag must match exactly, so true keeps only read-only parameters and
                    // false keeps only writable ones. To get both kinds, call
                    // GetParameters(group).
                    if (p.IsReadOnly == blnReadOnly)
                    {
                        lstResult.Add(p);
                    }
                }
            }

            return lstResult;
        }

        /// <summary>
        /// 根据构件的参数组名称获取参数列表
        /// </summary>
        /// <param name="elem">构件</param>
        /// <param name="group">参数组名称</param>
        /// <returns>匹配的参数列表</returns>
        public static List<Parameter> GetParameters(this Element elem, BuiltInParameterGroup group)
        {
            // Every parameter of the element is scanned and its definition's group compared, and
            // the result is always a new list, empty when nothing is in the group.
            List<Parameter> lstResult = new List<Parameter>();
            foreach (Parameter p in elem.Parameters)
            {
                if (p.Definition.ParameterGroup == group)
                    lstResult.Add(p);

            }

            return lstResult;
        }

        /// <summary>
        /// 得到族类型的参数，如果类型当前文档中还没有的话，则失败
        /// </summary>
        /// <param name="group">参数所属的参数组</param>
        /// <returns>返回参数列表</returns>
        public static List<Parameter> GetTypeParameters(this Element elem, BuiltInParameterGroup group, bool blnReadOnly)
        {
            // Parameters are read from the element's type rather than from the instance, so values
            // that live on the type are reached.
            List<Parameter> lstResult = null;

            // When GetElementType yields null the result is null rather than an empty list, so
            // callers have to check for null.
            Element elemType = elem.GetElementType();
            if (elemType != null)
            {
                lstResult = elemType.GetParameters(group, blnReadOnly);
            }

            return lstResult;
        }

        /// <summary>
        /// 从构件中获取形体参数
        /// </summary>
        /// <param name="elem">构件</param>
        /// <returns>SortedDictionary<string, double> 返回形体参数集合</returns>
        public static SortedDictionary<string, double> GetGeometryParameters(this Element elem)
        {
            // SortedDictionary orders the names with the default string comparer, so iteration
            // yields names in sorted order whatever the order of the set.
            SortedDictionary<string, double> parameters = new SortedDictionary<string, double>();
            // Only writable parameters of the geometry group are read. Each value goes through
            // GetParameterDoubleMm, so a non-Double parameter in the group contributes the
            // converted form of 0.
            List<Parameter> lstParameter = elem.GetParameters(BuiltInParameterGroup.PG_GEOMETRY, false);
            foreach (Parameter p in lstParameter)
            {
                string name = p.GetName();
                double value = p.GetParameterDoubleMm();
                // The first parameter with a given name wins, and later parameters with the same
                // name are skipped, so repeated names do not throw.
                if (!parameters.ContainsKey(name))
                {
                    parameters.Add(name, value);
                }
            }

            return parameters;
        }

        /// <summary>
        /// 从构件中获取形体参数
        /// </summary>
        /// <param name="elem">构件</param>
        /// <returns>SortedDictionary<string, int> 返回形体参数集合</returns>
        public static SortedDictionary<string, int> GetGeometryParametersInt(this Element elem)
        {
            // Writable parameters of the PG_IFC group are read as integers, and a non-Integer
            // parameter in the group contributes 0 through GetParameterInteger.
            SortedDictionary<string, int> parameters = new SortedDictionary<string, int>();
            List<Parameter> lstParameter = elem.GetParameters(BuiltInParameterGroup.PG_IFC, false);
            foreach (Parameter p in lstParameter)
            {
                string name = p.GetName();
                int value = p.GetParameterInteger();
                parameters.Add(name, value);
            }

            return parameters;
        }

        /// <summary>
        /// 返回参数对象值
        /// </summary>
        /// <param name="elem">构件</param>
        /// <param name="paraIndex">内嵌参数Id</param>
        /// <returns>参数对象</returns>
        public static object GetParameterObject(this Element elem, BuiltInParameter paraIndex)
        {
            // A null element yields null. A missing parameter also ends as null, because the null
            // from get_Parameter is passed into GetParameterValue, which checks for it.
            if (elem == null)
            {
                return null;
            }
            else
            {
                Parameter parameter = elem.get_Parameter(paraIndex);
                return parameter.GetParameterValue();
            }
        }

        /// <summary>
        /// 返回参数对象
        /// </summary>
        /// <param name="elem">构件</param>
        /// <param name="parameterName">构件的参数</param>
        /// <returns>参数对象</returns>
        public static object GetParameterObject(this Element elem, string parameterName)
        {
            if (elem == null)
            {
                return null;
            }
            else
            {
                // The instance is searched first, and when a FamilyInstance lacks the name its
                // Symbol is tried. An instance parameter therefore hides a type parameter of the
                // same name.
                Parameter parameter = elem.GetParameter(parameterName);
                // Only a FamilyInstance has a Symbol to fall back to; any other element returns
                // null when its own parameters lack the name.
                if (parameter == null && elem is FamilyInstance)
                {
                    FamilyInstance inst = elem as FamilyInstance;
                    //族实例类型才查找族类型参数
                    parameter = inst.Symbol.GetParameter(parameterName);
                }

                if (parameter == null)
                    return null;

                return parameter.GetParameterValue();
            }
        }

        /// <summary>
        /// 根据指定参数名称获取参数字符串值
        /// </summary>
        /// <param name="elem">构件元素</param>
        /// <param name="parameterName">参数名称</param>
        /// <returns>指定参数字符串值</returns>
        public static string GetParameterString(this Element elem, string parameterName)
        {
            // A name that is not found gives the empty string. A parameter that is found goes
            // through Parameter.GetParameterString, so non-text storage comes back as display
            // text.
            Parameter param = elem.GetParameter(parameterName);
            if (param != null)
                return param.GetParameterString();

            return "";
        }

        /// <summary>
        /// 根据指定参数Index获取参数字符串值
        /// </summary>
        /// <param name="elem">构件元素</param>
        /// <param name="paraIndex">参数Index</param>
        /// <returns>指定参数字符串值</returns>
        public static string GetParameterString(this Element elem, BuiltInParameter paraIndex)
        {
            // A missing built-in parameter gives null here, which Parameter.GetParameterString
            // turns into an empty string.
            Parameter param = elem.GetParameter(paraIndex);
            return param.GetParameterString();
        }

        /// <summary>
        /// 判断给定构件是否存在参数
        /// </summary>
        /// <param name="strName">需要判断参数名称</param>
        /// <returns>true:存在</returns>
        public static bool ExsitsParameter(this Element elem, string strName)
        {
            // Uses the exact, case-sensitive name lookup, so a name that differs only in letter
            // case reports false.
            Parameter param = elem.GetParameter(strName);

            return (param != null) ? true : false;
        }

        /// <summary>
        ///  判断给定构件是否存在参数
        /// </summary>
        /// <param name="paraIndex">参数名称索引值</param>
        /// <returns>true:存在 false:不存在</returns>
        public static bool ExsitsParameter(this Element elem, BuiltInParameter paraIndex)
        {
            // Tests for presence through get_Parameter; GetBuiltInParameters runs this check for
            // every enum member.
            Parameter param = elem.GetParameter(paraIndex);

            return (param != null) ? true : false;
        }

        /// <summary>
        /// 根据参数获取构件的参数值
        /// </summary>
        /// <param name="paraIndex">参数编号的id号</param>
        /// <returns>返回对应的参数值</returns>
        public static double GetParameterDouble(this Element elem, BuiltInParameter paraIndex)
        {
            // A missing parameter is passed on as null and comes back as 0, the same value as a
            // non-Double parameter or a stored zero.
            Parameter param = elem.GetParameter(paraIndex);
            return param.GetParameterDouble();
        }

        /// <summary>
        /// 获取参数转换为mm双精度参数值
        /// </summary>
        /// <param name="paraIndex">参数编号, 根据INDEX获取精确参数</param>
        /// <returns>返回double值</returns>
        public static double GetParameterDoubleMm(this Element elem, BuiltInParameter paraIndex)
        {
            // This follows the same steps as the Parameter overload: raw double, then
            // DoubleExtend.FromApi, then Round. A missing parameter enters the conversion as 0.
            return DoubleExtend.FromApi(elem.GetParameterDouble(paraIndex)).Round();
        }

        /// <summary>
        /// 根据参数名称获取参数值
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        public static double GetParameterDouble(this Element elem, string strName)
        {
            // This null check gives the same result as the check inside
            // Parameter.GetParameterDouble, so a missing name yields 0.0 either way.
            Parameter param = elem.GetParameter(strName);
            if (param == null)
            {
                return 0.0;
            }

            return param.GetParameterDouble();
        }

        /// <summary>
        /// 获取参数转换为mm双精度参数值
        /// </summary>
        /// <param name="strName">参数名称,根据名称获取精确参数</param>
        /// <returns>返回double值</returns>
        public static double GetParameterDoubleMm(this Element elem, string strName)
        {
            // This is the name-based counterpart of the millimetre reader that takes a
            // BuiltInParameter, and a missing parameter likewise enters the conversion as 0.
            return DoubleExtend.FromApi(elem.GetParameterDouble(strName)).Round();
        }

        /// <summary>
        /// 根据参数编号获取参数的Elementid
        /// </summary>
        /// <param name="paraIndex">参数编号</param>
        /// <returns>Elementid</returns>
        public static ElementId GetParameterElementId(this Element elem, BuiltInParameter paraIndex)
        {
            // A missing parameter and non-ElementId storage both give InvalidElementId.
            Parameter param = elem.GetParameter(paraIndex);

            return (param == null) ? ElementId.InvalidElementId : param.GetParameterElementId();
        }

        /// <summary>
        /// 根据参数名称获取参数的Id
        /// </summary>
        /// <param name="strName">参数名称</param>
        /// <returns>Id</returns>
        public static ElementId GetParameterElementId(this Element elem, string strName)
        {
            Parameter param = elem.GetParameter(strName);

            return (param == null) ? ElementId.InvalidElementId : param.GetParameterElementId();
        }

        /// <summary>
        /// 获取指定参数的值（element，element id）
        /// </summary>
        /// <param name="paraIndex">需要获取的参数的编号</param>
        /// <returns>true:返回指定参数</returns>
        public static Element GetParameterElement(this Element elem, BuiltInParameter paraIndex)
        {
            // The id is tested against both null and InvalidElementId before Document.GetElement
            // is called. A missing or mismatched parameter therefore returns null, and the
            // document is never asked for an invalid id.
            ElementId id = elem.GetParameterElementId(paraIndex);
            if (id == null || id == ElementId.InvalidElementId)
                return null;

            return elem.Document.GetElement(id);
        }

        /// <summary>
        /// 获取指定参数的值（element，element id）
        /// </summary>
        /// <param name="strName">需要获取的参数的</param>
        /// <returns>true:返回指定参数</returns>
        public static Element GetParameterElement(this Element elem, string strName)
        {
            // This is the name-based twin: it uses exact-name lookup and returns null in the same
            // way when no valid id is found.
            ElementId id = elem.GetParameterElementId(strName);
            if (id == null || id == ElementId.InvalidElementId)
                return null;

            return elem.Document.GetElement(id);
        }

        /// <summary>
        /// 根据参数编号获取整数参数的返回值
        /// </summary>
        /// <param name="paraIndex">参数编号</param>
        /// <returns>整数</returns>
        public static int GetParameterInteger(this Element elem, BuiltInParameter paraIndex)
        {
            // A missing parameter reaches Parameter.GetParameterInteger as null and yields 0.
            Parameter param = elem.GetParameter(paraIndex);

            return param.GetParameterInteger();
        }

        /// <summary>
        /// 获取参数值
        /// </summary>
        /// <param name="strName">参数的名称</param>
        /// <returns>返回指定参数值</returns>
        public static int GetParameterInteger(this Element elem, string strName)
        {
            // Uses exact-name lookup; a missing parameter, a non-Integer parameter and a stored
            // zero all give 0.
            Parameter param = elem.GetParameter(strName);

            return param.GetParameterInteger();
        }

        /// <summary>
        /// 返回指定参数的值
        /// </summary>
        /// <param name="paraIndex">参数编号</param>
        /// <returns>返回指定参数</returns>
        public static string GetParameterNone(this Element elem, BuiltInParameter paraIndex)
        {
            // The empty string is returned when the parameter is missing or its storage is not
            // None.
            Parameter param = elem.GetParameter(paraIndex);

            return param.GetParameterNone();
        }

        /// <summary>
        /// 得到所有的BuiltInParameter， 这句代码会遍历全部枚举，如果频繁调用会影响性能。
        /// </summary>
        /// <returns>BuiltInParameter列表</returns>
        public static List<BuiltInParameter> GetBuiltInParameters(this Element elem)
        {
            // The list starts empty and is filled in the order that Enum.GetNames returns the
            // names, so the result lists the parameters that exist in that order.
            List<BuiltInParameter> result = new List<BuiltInParameter>();
            try
            {
                // Each name is parsed back into its enum value, which is then tested on the
                // element with get_Parameter through ExsitsParameter.
                string[] paramNames = Enum.GetNames(typeof(BuiltInParameter));
                foreach (string name in paramNames)
                {
                    BuiltInParameter bip = (BuiltInParameter)Enum.Parse(typeof(BuiltInParameter), name);
                    if (elem.ExsitsParameter(bip))
                    {
                        result.Add(bip);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the scan, writes its message to the console and returns the
                // members found so far, so the list can be partial.
                Console.Write(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 得到该构件关联的所有标高参数
        /// </summary>
        /// <returns>Dictionary<BuiltInParameter, Level></returns>
        public static Dictionary<BuiltInParameter, Level> GetBuiltInParameterLevelDatas(this Element element)
        {
            // Maps each level parameter of the element to the Level it refers to, taking the
            // candidate parameters from the category table in GetBuiltInParameterLevels.
            Dictionary<BuiltInParameter, Level> dictResult = new Dictionary<BuiltInParameter, Level>();

            List<BuiltInParameter> lstBuiltInParameters = element.GetBuiltInParameterLevels();
            foreach (var bip in lstBuiltInParameters)
            {
                // A parameter that the element lacks yields InvalidElementId and is skipped. For
                // example, in the default case both LEVEL_PARAM and FAMILY_LEVEL_PARAM are tested,
                // and only those that hold a valid id get an entry.
                ElementId elemId = element.GetParameterElementId(bip);
                if (elemId != null && elemId != ElementId.InvalidElementId)
                {
                    Level level = element.Document.GetElementT<Level>(elemId);
                    // Add never meets a repeated key, because every branch of
                    // GetBuiltInParameterLevels lists distinct parameters.
                    dictResult.Add(bip, level);
                }
            }

            return dictResult;
        }

        /// <summary>
        /// 得到构件的标高参数
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static List<BuiltInParameter> GetBuiltInParameterLevels(this Element element)
        {
            // Callers receive the parameters in the order each branch adds them. In the named
            // wall, column, ramp or stair, and room cases two parameters are listed, and
            // IsBaseLevelParameter and IsTopLevelParameter tell them apart.
            List<BuiltInParameter> lstBuiltInParameter = new List<BuiltInParameter>();
            // GetCategory returns the category as a BuiltInCategory, so the switch matches on
            // its numeric id; categories with no named case fall to the default branch, which
            // lists both LEVEL_PARAM and FAMILY_LEVEL_PARAM for the caller to probe.
            BuiltInCategory bic = element.GetCategory();
            // Cases written as numeric casts of BuiltInCategory, and entries written as numeric
            // casts of BuiltInParameter, are compared by value just like the named ones.
            switch (bic)
            {
                case BuiltInCategory.OST_Walls:
                case (BuiltInCategory)(-2000997):
                case (BuiltInCategory)(-2000996):
                    lstBuiltInParameter.Add(BuiltInParameter.WALL_HEIGHT_TYPE);
                    lstBuiltInParameter.Add(BuiltInParameter.WALL_BASE_CONSTRAINT);
                    break;
                case BuiltInCategory.OST_StructuralColumns:
                case BuiltInCategory.OST_Columns:
                    lstBuiltInParameter.Add(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM);
                    lstBuiltInParameter.Add(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM);
                    break;
                case BuiltInCategory.OST_Ramps:
                case BuiltInCategory.OST_Stairs:
                    lstBuiltInParameter.Add(BuiltInParameter.STAIRS_TOP_LEVEL_PARAM);
                    lstBuiltInParameter.Add(BuiltInParameter.STAIRS_BASE_LEVEL_PARAM);
                    break;
                case BuiltInCategory.OST_Roofs:
                    lstBuiltInParameter.Add(BuiltInParameter.ROOF_BASE_LEVEL_PARAM);
                    break;
                case BuiltInCategory.OST_Rooms:
                    lstBuiltInParameter.Add(BuiltInParameter.ROOM_LEVEL_ID);
                    lstBuiltInParameter.Add(BuiltInParameter.ROOM_UPPER_LEVEL);
                    break;
                case (BuiltInCategory)(-2000183):
                case (BuiltInCategory)(-2000182):
                    lstBuiltInParameter.Add((BuiltInParameter)(-1012801));
                    break;
                case (BuiltInCategory)(-2000095):
                    lstBuiltInParameter.Add((BuiltInParameter)(-1133500));
                    break;
                case BuiltInCategory.OST_StairsRailing:
                    lstBuiltInParameter.Add((BuiltInParameter)(-1008620));
                    break;
                case BuiltInCategory.OST_StructuralFraming:
                    lstBuiltInParameter.Add(BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM);
                    break;
                case BuiltInCategory.OST_StructuralTruss:
                    lstBuiltInParameter.Add((BuiltInParameter)(-1140709));
                    break;
                case BuiltInCategory.OST_Floors: //楼板
                case BuiltInCategory.OST_Ceilings:
                    lstBuiltInParameter.Add(BuiltInParameter.LEVEL_PARAM);
                    break;
                case BuiltInCategory.OST_Entourage:
                case BuiltInCategory.OST_Planting:
                case BuiltInCategory.OST_SpecialityEquipment:
                case BuiltInCategory.OST_LightingFixtures://灯具
                case BuiltInCategory.OST_CurtainWallMullions:
                case (BuiltInCategory)(-2000172):
                case BuiltInCategory.OST_GenericModel:
                case BuiltInCategory.OST_Furniture:
                case BuiltInCategory.OST_Doors:
                case BuiltInCategory.OST_Windows:
                    lstBuiltInParameter.Add(BuiltInParameter.FAMILY_LEVEL_PARAM);
                    break;
                // Categories not listed above get both candidates, and
                // GetBuiltInParameterLevelDatas keeps whichever of them holds a valid id.
                default:
                    lstBuiltInParameter.Add(BuiltInParameter.LEVEL_PARAM);
                    lstBuiltInParameter.Add(BuiltInParameter.FAMILY_LEVEL_PARAM);
                    break;
            }
            return lstBuiltInParameter;
        }

        /// <summary>
        /// 是否是标高1的参数
        /// </summary>
        /// <param name="bip"></param>
        /// <returns></returns>
        public static bool IsBaseLevelParameter(this Element elem, BuiltInParameter bip)
        {
            // Only the wall, column, ramp or stair, and room groups are recognised, and each maps
            // to the base entry of the pair that GetBuiltInParameterLevels lists for it. For
            // example, for a wall WALL_BASE_CONSTRAINT is the base and WALL_HEIGHT_TYPE is not.
            BuiltInCategory bic = elem.GetCategory();
            switch (bic)
            {
                case BuiltInCategory.OST_Walls:
                case (BuiltInCategory)(-2000997):
                case (BuiltInCategory)(-2000996):
                    return bip == BuiltInParameter.WALL_BASE_CONSTRAINT;
                case BuiltInCategory.OST_StructuralColumns:
                case BuiltInCategory.OST_Columns:
                    return bip == BuiltInParameter.FAMILY_BASE_LEVEL_PARAM;
                case BuiltInCategory.OST_Ramps:
                case BuiltInCategory.OST_Stairs:
                    return bip == BuiltInParameter.STAIRS_BASE_LEVEL_PARAM;
                case BuiltInCategory.OST_Rooms:
                    return bip == BuiltInParameter.ROOM_LEVEL_ID;
                // Every other category returns false, including roofs, floors and framing. Their
                // single level parameter from GetBuiltInParameterLevels is therefore treated as
                // neither base nor top.
                default:
                    return false;
            }
        }

        /// <summary>
        /// 是否是标高2的参数
        /// </summary>
        /// <param name="bip"></param>
        /// <returns></returns>
        public static bool IsTopLevelParameter(this Element elem, BuiltInParameter bip)
        {
            // This mirrors IsBaseLevelParameter for the same four groups and picks the other entry
            // of each pair. For example, for a room ROOM_UPPER_LEVEL is the top and ROOM_LEVEL_ID
            // is not.
            BuiltInCategory bic = elem.GetCategory();
            switch (bic)
            {
                case BuiltInCategory.OST_Walls:
                case (BuiltInCategory)(-2000997):
                case (BuiltInCategory)(-2000996):
                    return bip == BuiltInParameter.WALL_HEIGHT_TYPE;
                case BuiltInCategory.OST_StructuralColumns:
                case BuiltInCategory.OST_Columns:
                    return bip == BuiltInParameter.FAMILY_TOP_LEVEL_PARAM;
                case BuiltInCategory.OST_Ramps:
                case BuiltInCategory.OST_Stairs:
                    return bip == BuiltInParameter.STAIRS_TOP_LEVEL_PARAM;
                case BuiltInCategory.OST_Rooms:
                    return bip == BuiltInParameter.ROOM_UPPER_LEVEL;
                // A parameter from another category's pair also returns false, because the test is
                // made against the element's own category.
                default:
                    return false;
            }
        }
    }
}
