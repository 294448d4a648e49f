/*
 * Stores, reads and removes per-element data in Revit extensible storage, keyed by enum values.
 * Each enum value is hashed into a GUID that always comes out the same, and that GUID names a
 * schema with one field named after the value. The setters look up that schema, build it on first
 * use with public access and a simple, array or map field, then write a new entity onto the
 * element. The getters reverse this and return default, null or an empty dictionary when nothing
 * is stored. Double and XYZ data get a number unit type on the field and a general display unit on
 * every read and write.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using QUAVADOR.DotNetUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace QUAVADOR.RevitUtils.ExtensibleStorage
{
    /// <summary>
    /// 构件数据扩展方法，用于向构件中存储数据
    /// </summary>
    public static class ElementDataStorage
    {
        #region 向构件中添加数据（存储/读取/删除）
        /// <summary>
        /// 向构件中储存数据
        /// </summary>
        /// <typeparam name="T">数据类型</typeparam>
        /// <param name="element">构件</param>
        /// <param name="dataEnum">枚举类</param>
        /// <param name="value">数据</param>
        public static void SetElementData<T>(this Element element, Enum dataEnum, T value)
        {
            // The GUID depends only on the enum value, so every overload and getter that uses the
            // same value reaches the same schema.
            Guid guid = dataEnum.GetGuid();

            // This test and the one below pick out the types that get unit handling, both when the
            // field is built and when values are set.
            bool isDouble = typeof(T) == typeof(double);

            bool isXYZ = typeof(T) == typeof(XYZ);

            // A schema found here may have been built by another overload for the same enum value.
            // In that case the field keeps the kind and type it was first given, whatever T is
            // now.
            Schema schema = Schema.Lookup(guid);//首先寻找储存空间

            if (schema == null)
            {
                //若没有找到储存空间，则创建
                SchemaBuilder sb = new SchemaBuilder(dataEnum.GetGuid());
                // Both access levels are public, so any add-in can read and write this entity, not
                // only the one that made it.
                sb.SetReadAccessLevel(AccessLevel.Public);
                sb.SetWriteAccessLevel(AccessLevel.Public);
                sb.SetSchemaName(dataEnum.ToString());
                // The field must be added before Finish; after that the schema can no longer
                // change.
                FieldBuilder fb = sb.AddSimpleField(dataEnum.ToString(), typeof(T));
                if (isDouble || isXYZ)
                {
                    //储存空间的单位使用通用数值单位
                    fb.SetUnitType(UnitType.UT_Number);
                }
                schema = sb.Finish();
            }

            Entity entity = new Entity(schema);
            // The field is fetched by the enum's text, the same name it was given when the schema
            // was built.
            Field field = schema.GetField(dataEnum.ToString());
            if (isDouble || isXYZ)
            {
                //设置储存的数据以及转换的单位
                entity.Set<T>(field, value, DisplayUnitType.DUT_GENERAL);
            }
            else
            {
                entity.Set(field, value);
            }

            // An entity of the same schema already on the element is replaced, so each enum value
            // holds one value per element.
            element.SetEntity(entity);
        }

        /// <summary>
        /// 向构件中储存数据
        /// </summary>
        /// <typeparam name="T">数据类型</typeparam>
        /// <param name="element">构件</param>
        /// <param name="dataEnum">枚举类</param>
        /// <param name="values">数据</param>
        public static void SetElementData<T>(this Element element, Enum dataEnum, IList<T> values)
        {
            Guid guid = dataEnum.GetGuid();

            bool isDouble = typeof(T) == typeof(Double);
            bool isXYZ = typeof(T) == typeof(XYZ);

            Schema schema = Schema.Lookup(guid);
            if (schema == null)
            {
                SchemaBuilder sb = new SchemaBuilder(dataEnum.GetGuid());
                sb.SetReadAccessLevel(AccessLevel.Public);
                sb.SetWriteAccessLevel(AccessLevel.Public);
                sb.SetSchemaName(dataEnum.ToString());
                // This overload stores an array field. A schema first built here cannot later take
                // a single value or a map under the same enum value.
                FieldBuilder fb = sb.AddArrayField(dataEnum.ToString(), typeof(T));
                if (isDouble || isXYZ)
                {
                    fb.SetUnitType(UnitType.UT_Number);
                }
                schema = sb.Finish();
            }

            Entity entity = new Entity(schema);
            Field field = schema.GetField(dataEnum.ToString());
            if (isDouble || isXYZ)
            {
                entity.Set<IList<T>>(field, values, DisplayUnitType.DUT_GENERAL);
            }
            else
            {
                entity.Set<IList<T>>(field, values);
            }
            // Unlike the other setters, a failure to attach the entity is shown to the user and
            // swallowed, so the caller is not told of it.
            try
            {
                element.SetEntity(entity);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 向构件中储存数据
        /// </summary>
        /// <typeparam name="T">数据类型</typeparam>
        /// <param name="element">构件</param>
        /// <param name="dataEnum">枚举类</param>
        /// <param name="dict">数据</param>
        public static void SetElementData<T, TU>(this Element element, Enum dataEnum, IDictionary<T, TU> dict)
        {
            Guid guid = dataEnum.GetGuid();

            // Unit handling applies if either the key type or the value type is double or XYZ. For
            // example, an int-to-double map is written with the general display unit.
            bool isDouble = typeof(T) == typeof(Double) || typeof(TU) == typeof(Double);
            bool isXYZ = typeof(T) == typeof(XYZ) || typeof(TU) == typeof(XYZ);

            Schema schema = Schema.Lookup(guid);
            if (schema == null)
            {
                SchemaBuilder sb = new SchemaBuilder(dataEnum.GetGuid());
                sb.SetReadAccessLevel(AccessLevel.Public);
                sb.SetWriteAccessLevel(AccessLevel.Public);
                sb.SetSchemaName(dataEnum.ToString());
                // A map field takes both a key type and a value type from the dictionary's generic
                // arguments.
                FieldBuilder fb = sb.AddMapField(dataEnum.ToString(), typeof(T), typeof(TU));
                if (isDouble || isXYZ)
                {
                    fb.SetUnitType(UnitType.UT_Number);
                }
                schema = sb.Finish();
            }

            Entity entity = new Entity(schema);
            Field field = schema.GetField(dataEnum.ToString());
            if (isDouble || isXYZ)
            {
                entity.Set<IDictionary<T, TU>>(field, dict, DisplayUnitType.DUT_GENERAL);
            }
            else
            {
                entity.Set<IDictionary<T, TU>>(field, dict);
            }

            element.SetEntity(entity);
        }

        /// <summary>
        /// 从构件中读取数据
        /// </summary>
        /// <param name="element">构件</param>
        /// <param name="dataEnum">枚举类</param>
        /// <returns>存储的数据</returns>
        public static T GetElementData<T>(this Element element, Enum dataEnum)
        {
            Schema schema = Schema.Lookup(dataEnum.GetGuid());
            if (schema != null)
            {
                Entity entity = element.GetEntity(schema);
                Field field = schema.GetField(dataEnum.ToString());
                // If the stored entity does not carry this field, the caller gets default(T)
                // instead of a read error: 0 for int, null for string or XYZ.
                if (!entity.RecognizedField(field)) return default(T);
                else
                {
                    // Reads use the same display unit the setters wrote with, so a stored 2.5
                    // comes back as 2.5.
                    if (typeof(T) == typeof(double) || typeof(T) == typeof(XYZ))
                        return entity.Get<T>(field, DisplayUnitType.DUT_GENERAL);
                    else
                        return entity.Get<T>(field);
                }
            }
            return default(T);
        }

        /// <summary>
        /// 从构件中读取数据
        /// </summary>
        /// <param name="element">构件</param>
        /// <param name="dataEnum">枚举类</param>
        /// <returns>存储的数据</returns>
        public static List<T> GetElement<T>(this Element element, Enum dataEnum)
        {
            Schema schema = Schema.Lookup(dataEnum.GetGuid());
            if (schema != null)
            {
                Entity entity = element.GetEntity(schema);
                Field field = schema.GetField(dataEnum.ToString());
                // Returns a fresh List copy of the stored array; null means no schema, no stored
                // entity, or a failed read of a non-unit type.
                if (entity.Schema == null) return null;
                // A double or XYZ read is not wrapped in the try below, so any error it raises
                // reaches the caller.
                if (typeof(T) == typeof(double) || typeof(T) == typeof(XYZ))
                    return entity.Get<IList<T>>(field, DisplayUnitType.DUT_GENERAL).ToList();
                else
                {
                    try
                    {
                        // ToList copies the stored array, so changes to the returned list are not
                        // written back to the element.
                        return entity.Get<IList<T>>(field).ToList();
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 从构件中读取数据
        /// </summary>
        /// <param name="element">构件</param>
        /// <param name="dataEnum">枚举类</param>
        /// <returns>存储的数据</returns>
        public static Dictionary<T, TU> GetElementData<T, TU>(this Element element, Enum dataEnum)
        {
            Schema schema = Schema.Lookup(dataEnum.GetGuid());
            if (schema != null)
            {
                Entity entity = element.GetEntity(schema);
                // When no entity is stored, this method returns an empty dictionary, unlike the
                // null it returns when the schema itself is missing.
                if (entity.Schema == null) return new Dictionary<T, TU>();
                Field field = schema.GetField(dataEnum.ToString());
                if (typeof(T) == typeof(double) || typeof(T) == typeof(XYZ)
                    || typeof(TU) == typeof(double) || typeof(TU) == typeof(XYZ))
                {
                    // The `as` cast yields null if the returned object is not a Dictionary<T, TU>.
                    return entity.Get<IDictionary<T, TU>>(field, DisplayUnitType.DUT_GENERAL) as Dictionary<T, TU>;
                }
                else
                    return entity.Get<IDictionary<T, TU>>(field) as Dictionary<T, TU>;
            }
            return null;
        }

        /// <summary>
        /// 根据枚举类获取对应的Guid
        /// </summary>
        /// <param name="dataEnum">枚举类</param>
        /// <returns>Guid</returns>
        public static Guid GetGuid(this Enum dataEnum)
        {
            Type enumType = dataEnum.GetType();
            // Only the assembly's file name is used, not its folder, so moving the DLL keeps the
            // same GUIDs.
            string assemblyName = System.IO.Path.GetFileName(enumType.Assembly.Location);
            // For a value Area of enum N.Keys in MyLib.dll, the text hashed is
            // "MyLib.dllN.KeysArea". Renaming the file, namespace, type or value yields a new
            // GUID, and data stored under the old one is no longer found.
            string uniqueID = assemblyName + enumType.FullName + dataEnum.ToString();
            return uniqueID.GetGuid();
        }

        /// <summary>
        /// A Guid that always comes out the same for the same text: the MD5 hash of its UTF-8 bytes.
        /// </summary>
        public static Guid GetGuid(this string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                // MD5 gives 16 bytes, the exact length the Guid byte-array constructor needs.
                return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text)));
            }
        }

        /// <summary>
        /// 根据枚举类删除扩展数据
        /// </summary>
        /// <param name="element">构件</param>
        /// <param name="dataEnum">枚举类</param>
        public static void DeleteStorageData(this Element element, Enum dataEnum)
        {
            Schema schema = Schema.Lookup(dataEnum.GetGuid());
            if (schema != null)
            {
                // Only this schema's entity is removed from the element; the schema stays in
                // memory and other enum values' data is untouched.
                element.DeleteEntity(schema);
            }
        }
        #endregion 向构件中添加数据（存储/读取/删除）
    }

    class EnumDefination
    {
    }
}
