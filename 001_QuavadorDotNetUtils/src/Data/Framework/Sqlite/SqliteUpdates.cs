/*
 * Brings a SQLite database up to date by running versioned SQL scripts described in XML.
 * VersionItem holds a version number and its ordered ExecutionStatement list. VersionManager reads
 * and writes lists of them with an XmlSerializer whose root element is derived from the item type.
 * UpdateDatabaseVersion compares the database's stored number, read through SqliteUtil, with each
 * item's Num. It runs the statements of every newer item in ascending order and stores the new
 * number after each item.
 */
namespace QUAVADOR.DotNetUtils.Data.Framework.Sqlite
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;
    using Quavador.Framework.DB.Sqlite;

    #endregion

    /// <summary>
    /// One SQL command within a version. Index sets the order of commands inside that version.
    /// </summary>
    public class ExecutionStatement
    {
        public string SqlText { get; set; }

        public int Index { get; set; }
    }

    /// <summary>
    ///     数据库版本数据
    /// </summary>
    [XmlType("Version")]
    [XmlRoot("Version")]
    public class VersionItem
    {
        public VersionItem()
        {
            this.Statements = new List<ExecutionStatement>();
        }

        /// <summary>
        ///     版本号
        /// </summary>
        [XmlAttribute]
        public int Num { get; set; }

        /// <summary>
        ///     要执行的语句,如果为空则视为只改变其版本号
        /// </summary>
        [XmlArrayItem("Statement")]
        public List<ExecutionStatement> Statements { get; private set; }
    }

    /// <summary>
    ///     数据库的版本管理器
    /// </summary>
    public class VersionManager
    {
        /// <summary>
        /// Built on first access to Default, either by the registered initializer or from the XML
        /// file.
        /// </summary>
        private static VersionManager m_Default;

        private static Func<VersionManager> m_InitManager;

        public static VersionManager Default
        {
            get
            {
                // An initializer registered through Init takes precedence. The file next to this
                // assembly is used when no initializer is registered or it returns null.
                if (m_Default == null && m_InitManager != null)
                {
                    m_Default = m_InitManager();
                }

                if (m_Default == null)
                {
                    string strConfigPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                        "SqliteVersion.xml");
                    m_Default = new VersionManager(strConfigPath);
                }
                return m_Default;
            }
        }

        /// <summary>
        /// Clears the cached instance, so the next access to Default runs the new initializer.
        /// </summary>
        public static void Init(Func<VersionManager> initManager)
        {
            m_Default = null;
            m_InitManager = initManager;
        }

        private static XmlSerializer CreateSerializer<T>()
        {
            Type type = typeof (T);
            string roottag = null;
            if (type.IsGenericType)
            {
                Type itemtype = type.GetGenericArguments()[0];
                var rootAttriubte = Attribute.GetCustomAttribute(itemtype, typeof (XmlRootAttribute)) as XmlRootAttribute;
                if (rootAttriubte != null)
                {
                    // For List<VersionItem> the item's XmlRoot is "Version", giving the root
                    // element "Versions". Types whose first generic argument has no XmlRoot use
                    // the serializer's default root.
                    roottag = rootAttriubte.ElementName + "s";
                }
            }

            XmlSerializer serializer = null;
            if (string.IsNullOrEmpty(roottag))
            {
                serializer = new XmlSerializer(type);
            }
            else
            {
                serializer = new XmlSerializer(type, new XmlRootAttribute(roottag));
            }
            return serializer;
        }

        public static void SaveVersions(List<VersionItem> versions, string path)
        {
            var sb = new StringBuilder();
            using (TextWriter writer = new StringWriter(sb))
            {
                var xmlWriter = new XmlTextWriter(writer) {Formatting = Formatting.Indented};
                XmlSerializer serializer = CreateSerializer<List<VersionItem>>();
                serializer.Serialize(xmlWriter, versions);
                // The parent directory is created only when the target file does not exist yet.
                if (!File.Exists(path))
                {
                    var directory = Path.GetDirectoryName(path);
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                }
                File.WriteAllText(path, sb.ToString());
            }
        }

        public static List<VersionItem> GetVersions(string path)
        {
            var result = new List<VersionItem>();
            if (!File.Exists(path))
            {
                return result;
            }

            using (TextReader reader = new StreamReader(path))
            {
                // With the resolver disabled, the reader does not fetch external resources
                // referenced by the file.
                var xmlReader = new XmlTextReader(reader) {XmlResolver = null};
                XmlSerializer serializer = CreateSerializer<List<VersionItem>>();
                result = serializer.Deserialize(xmlReader) as List<VersionItem>;
            }
            // Returns an empty list for a missing file or a null result, so callers never get null
            // from here. Malformed XML still throws.
            return result ?? new List<VersionItem>();
        }

        #region 构造器

        public VersionManager(List<VersionItem> versions)
        {
            this.VersionItems = versions;
        }

        public VersionManager(string configPath)
        {
            this.VersionItems = GetVersions(configPath);
        }

        #endregion

        #region 属性

        public List<VersionItem> VersionItems { get; private set; }

        #endregion

        #region 方法

        public void UpdateDatabaseVersion(SqliteDatabase database)
        {
            // The stored number is read once, so every item above it runs, including items that
            // share the same Num.
            int versionNum = SqliteUtil.GetUserVersionNum(database);

            var items = this.VersionItems.OrderBy(v => v.Num).ToList();
            foreach (VersionItem versionItem in items)
            {
                // Items at or below the current number count as already applied. For example, at
                // version 2 with items 1, 3 and 5, only 3 and then 5 run.
                if (versionItem.Num <= versionNum)
                {
                    continue;
                }

                var statements = versionItem.Statements ?? new List<ExecutionStatement>();
                var sortedStatements = statements.OrderBy(s => s.Index);
                foreach (ExecutionStatement statement in sortedStatements)
                {
                    if (string.IsNullOrWhiteSpace(statement.SqlText))
                    {
                        continue;
                    }

                    // Blank statements are skipped. An item with no statements only moves the
                    // stored number forward.
                    database.ExecuteNonQuery(statement.SqlText);
                }
                // The number is stored after each item. If a statement throws, the database keeps
                // the number of the last item that finished, and a later call starts again from
                // the next item.
                SqliteUtil.SetUserVersionNum(database, versionItem.Num);
            }
        }

        #endregion
    }
}
