/*
 * Reads, creates and binds shared parameters for the active Revit document as UIApplication
 * extension methods. GetSharedParameterFile points the application at a shared parameter file,
 * creating an empty file when it is absent, and opens it. GetSharedParameter and ExistDefinition
 * then look up a group and a definition by name; only GetSharedParameter creates them when they
 * are missing. BindSharedParameter turns a definition into an instance or type binding over
 * built-in categories. Through IsContains it first merges in categories already bound under the
 * same name, then chooses ReInsert or Insert. Every file lookup also changes the application-wide
 * shared parameter file setting.
 */
using QUAVADOR.DotNetUtils;
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace QUAVADOR.RevitUtils.Extends
{
    /// <summary>
    /// 共享参数扩展类
    /// 用户添加的参数，无特殊说明，都不要使用实例参数
    /// </summary>
    public static class SharedParameterExtend
    {
        /// <summary>
        /// 共享文件路径
        /// </summary>
        private const string Sharedfile = "QUAVADORSharedParameters.txt";
        /// <summary>
        /// 共享参数组
        /// </summary>
        private const string Sharedgroup = "QUAVADORParameters";

        /// <summary>
        /// 通过参数文件名，获取参数组名，参数类型，来获取共享参数
        /// 通过概组来管理参数，一个项目一般使用一组
        /// 在项目中最好设置一个读写共享参数文件的统一接口来管理共享参数文件
        /// 创建参数组名，允许同名。相同内容的组名，包含的参数名不能相同，且按照创建的顺序写入文件，先写先读
        /// </summary>
        /// <param name="uiApp">内部接口</param>
        /// <param name="strFileName">参数文件名，总是放在主程序文件夹下，可以带路径名，也可以不带</param>
        /// <returns>文件定义对象</returns>
        public static DefinitionFile GetSharedParameterFile(this UIApplication uiApp, string strFileName)
        {
            string strFile;
            // A name with no backslash is placed in AppBaseInfo.AppRunPath, so the default
            // QUAVADORSharedParameters.txt resolves into that folder. Any name containing a
            // backslash, relative or absolute, is used unchanged.
            if (strFileName.IndexOf("\\") < 0)
            {
                strFile = Path.Combine(AppBaseInfo.AppRunPath, strFileName);
            }
            else
            {
                strFile = strFileName;
            }

            DefinitionFile spFile = null;
            FileInfo file = new FileInfo(strFile);
            bool fileIsExisted = file.Exists;
            // An absent file is created empty so the open call below has a file to read; the
            // stream is closed at once so it does not keep the file locked.
            if (!fileIsExisted)
            {
                FileStream fileStream = File.Create(strFile);
                fileStream.Close();
            }
            // This must come before OpenSharedParameterFile, which opens whatever file the
            // application points to. The setting stays changed for the Revit session after this
            // returns.
            uiApp.Application.SharedParametersFilename = strFile;
            spFile = uiApp.Application.OpenSharedParameterFile(); //赋值文件
            return spFile;
        }

        /// <summary>
        /// 通过参数文件名，获取参数组名，参数类型，来获取共享参数
        /// 通过概组来管理参数，一个项目一般使用一组
        /// 在项目中最好设置一个读写共享参数文件的统一接口来管理共享参数文件
        /// 创建参数组名，不允许同名。组名相同，参数名不同。且按照创建的顺序写入文件，先写先读
        /// </summary>
        /// <param name="uiApp">内部接口</param>
        /// <param name="strParaName">参数名</param>
        /// <param name="paramType">参数类型</param>
        /// <param name="strGroupName">参数组名</param>
        /// <param name="strFileName">参数文件名</param>
        /// <param name="blnVisible">是否可见，报表参数必须可见</param>
        /// <returns></returns>
        public static Definition GetSharedParameter(this UIApplication uiApp, string strParaName,
            ParameterType paramType, string strGroupName = Sharedgroup,
            string strFileName = Sharedfile, bool blnVisible = true)
        {
            //参数文件
            DefinitionFile spFile = GetSharedParameterFile(uiApp, strFileName);

            // When no definition file is obtained, the lookup stops and the caller receives null.
            if (spFile == null)
            {
                return null;
            }
            else
            {
                //参数组列表，参数组可以重名
                DefinitionGroups groups = spFile.Groups;

                //参数组
                DefinitionGroup group = null;

                //命令分组操作
                group = groups.get_Item(strGroupName);

                //如果没有，创建一个
                if (group == null)
                {
                    // The group is created on first use and then fetched by name, so later calls
                    // find it in the file.
                    groups.Create(strGroupName);
                    group = groups.get_Item(strGroupName);
                }

                //创建参数
                Definition dt = group.Definitions.get_Item(strParaName);
                // The lookup is by name only. An existing definition is returned even when its
                // type or visibility differs from paramType and blnVisible; those arguments take
                // effect only when the definition is created and written to the file.
                if (dt == null)
                {
                    //参数创建定义
                    ExternalDefinitionCreationOptions options = new ExternalDefinitionCreationOptions(strParaName, paramType);
                    options.Visible = blnVisible;
                    dt = group.Definitions.Create(options);
                }
                return dt;
            }
        }

        /// <summary>
        /// 该共享参数是否存在
        /// 共享参数文件确认为正确文件名
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="strParaName"></param>
        /// <param name="definiton"></param>
        /// <returns></returns>
        public static bool ExistDefinition(this UIApplication uiApp, string strParaName, ref Definition definiton)
        {
            /* Stordkey采用和Revit相同的判定，Revit参数的匹配根据是共享参数的GUID*/
            string strFileName = Sharedfile;
            // Always checks the default file and group, whatever file a caller passed to
            // GetSharedParameter, and redirects the application's shared parameter file to that
            // default as a side effect.
            string strGroupName = Sharedgroup;
            //参数文件
            DefinitionFile spFile = GetSharedParameterFile(uiApp, strFileName);

            if (spFile == null)
            {
                return false;
            }
            else
            {
                //参数组列表，参数组可以重名
                DefinitionGroups groups = spFile.Groups;

                //参数组
                DefinitionGroup group = null;

                //命令分组操作
                group = groups.get_Item(strGroupName);

                // When the group is missing, definiton is left as the caller passed it. When the
                // group exists but has no such name, definiton is set to null before false is
                // returned.
                if (group == null)
                {
                    return false;
                }

                definiton = group.Definitions.get_Item(strParaName);
                if (definiton == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// 绑定构件类型参数过滤器，默认参数是文字类型，类别是通用类型，参数文件默认是外部的
        /// </summary>
        public static void BindSharedParameter(this UIApplication uiApp, string strParaName, BuiltInCategory cat, 
            ParameterType paramType = ParameterType.Text, string strGroupName = Sharedgroup,
            string strFileName = Sharedfile, bool blnBindType = false)
        {
            List<BuiltInCategory> lstCategorie = new List<BuiltInCategory>();
            // Wraps the single category in a list and forwards to the list overload, which also
            // takes blnVisible with its default of true.
            lstCategorie.Add(cat);

            BindSharedParameter(uiApp, strParaName, lstCategorie, paramType, strGroupName, strFileName, blnBindType);
        }

        /// <summary>
        /// 绑定构件类型参数过滤器，默认参数是文字类型，类别是通用类型，参数文件默认是外部的
        /// </summary>
        public static void BindSharedParameter(this UIApplication uiApp, string strParaName, List<BuiltInCategory> lstCategorie,
            ParameterType paramType = ParameterType.Text, string strGroupName = Sharedgroup,
            string strFileName = Sharedfile, bool blnBindType = false, bool blnVisible = true)
        {
            // Gets or creates the definition in the shared parameter file, then binds it to the
            // categories in the active document.
            Definition paraDef = GetSharedParameter(uiApp, strParaName, paramType, strGroupName, strFileName, blnVisible);
            BindSharedParameter(uiApp, paraDef, lstCategorie, blnBindType);
        }

        public static void BindSharedParameter(this UIApplication uiApp, Definition paraDef, List<BuiltInCategory> lstCategorie, bool blnBindType = false)
        {
            //构件类型列表
            CategorySet theCategory = uiApp.Application.Create.NewCategorySet();
            foreach (BuiltInCategory x in lstCategorie)
            {
                // Categories are resolved from the active document's settings, so the binding is
                // made in that document. Like any Revit document change, Insert or ReInsert runs
                // inside a transaction the caller opens.
                Category cat = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(x);
                theCategory.Insert(cat);
            }

            // IsContains must run before the binding is built, because it adds categories already
            // bound under this parameter name into theCategory so that the rebinding keeps them.
            // For example, if the parameter is bound to Walls and this is called with Doors, the
            // set becomes Doors and Walls and ReInsert is used.
            bool contansExist = IsContains(uiApp, paraDef, theCategory);
            Binding banding;

            // blnBindType chooses a type binding; the default false gives an instance binding.
            if (blnBindType)
            {
                banding = uiApp.Application.Create.NewTypeBinding(theCategory);
            }
            else
            {
                banding = uiApp.Application.Create.NewInstanceBinding(theCategory);
            }

            //如果已经存在该共享参数，重绑定
            if (contansExist)
            {
                // ReInsert replaces the existing binding of this definition, while Insert below
                // adds a new one.
                uiApp.ActiveUIDocument.Document.ParameterBindings.ReInsert(paraDef, banding);
            }
            else
            {
                uiApp.ActiveUIDocument.Document.ParameterBindings.Insert(paraDef, banding);
            }
        }

        public static void RemoveSharedParameter(this UIApplication uiApp, List<Definition> defList, List<BuiltInCategory> categoryList, bool typeParameter = false)
        {
            CategorySet theCategory = uiApp.Application.Create.NewCategorySet();
            foreach (BuiltInCategory x in categoryList)
            {
                Category cat = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(x);
                theCategory.Insert(cat);
            }
            Binding bound = uiApp.Application.Create.NewInstanceBinding(theCategory);
            if (typeParameter)
            {
                bound = uiApp.Application.Create.NewTypeBinding(theCategory);
            }
            // Each definition in defList has its binding removed from the active document's
            // parameter bindings.
            foreach (Definition def in defList)
            {
                uiApp.ActiveUIDocument.Document.ParameterBindings.Remove(def);
            }
        }

        /// <summary>
        /// 该参数是否已经绑定过
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="paraDef"></param>
        private static bool IsContains(UIApplication uiApp, Definition paraDef, CategorySet category)
        {
            // Walks every binding in the active document; each entry is cast to ElementBinding,
            // the base of both instance and type bindings.
            DefinitionBindingMapIterator iter = uiApp.ActiveUIDocument.Document.ParameterBindings.ForwardIterator();
            while (iter.MoveNext())
            {
                Definition def = iter.Key;
                ElementBinding elebinding = (ElementBinding)iter.Current;
                // Names are compared ignoring case under the current culture, so "Mark" and "mark"
                // count as the same parameter. The first match ends the search.
                if (paraDef.Name.Equals(def.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    // Adds that binding's categories into the caller's set, which changes the set
                    // the caller uses to build its new binding.
                    foreach (Category cat in elebinding.Categories)
                    {
                        if (!category.Contains(cat))
                        {
                            category.Insert(cat);
                        }
                    }
                    //因为只能附加一个共享参数给构件，同名时只能是一样的
                    return true;
                }
            }
            return false;
        }
    }
}
