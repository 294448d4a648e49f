/*
 * Holds a model's file id, project id and version and converts them to and from a string-to-string
 * dictionary keyed by the property names, so the object can be kept as one map-shaped storage
 * value.
 */
using System;
using System.Collections.Generic;

namespace QUAVADOR.RevitUtils.ExtensibleStorage
{
    /// <summary>
    /// 模型文件信息
    /// </summary>
    public class ModelFileInformation : ICoustomStorage
    {

        /// <summary>
        /// 模型Id
        /// </summary>
        public string FileId
        {
            get; set;
        }
        /// <summary>
        /// 项目Id
        /// </summary>
        public string ProjectId
        {
            get; set;
        }
        /// <summary>
        /// 模型版本
        /// </summary>
        public string Version
        {
            get; set;
        }


        /// <summary>
        /// 获取储存
        /// </summary>
        /// <returns></returns>
        public object GetStorage()
        {
            var dict = new Dictionary<string, string>();
            // Null properties are written as empty strings, so a round trip turns null into an
            // empty string.
            dict[nameof(FileId)] = this.FileId ?? string.Empty;
            dict[nameof(ProjectId)] = this.ProjectId ?? string.Empty;
            dict[nameof(Version)] = this.Version ?? string.Empty;
            return dict;
        }

        /// <summary>
        /// 设置储存
        /// </summary>
        /// <param name="value"></param>

        public void SetStorage(object value)
        {
            // A value that is not an IDictionary<string, string>, including null, is ignored; a
            // dictionary missing any of the three keys throws KeyNotFoundException.
            if (value is IDictionary<string, string> dict)
            {
                this.FileId = dict[nameof(FileId)];
                this.ProjectId = dict[nameof(ProjectId)];
                this.Version = dict[nameof(Version)];
            }
        }


    }
}
