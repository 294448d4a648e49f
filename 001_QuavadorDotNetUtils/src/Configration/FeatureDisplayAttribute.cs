/*
 * Attribute for fields that carries an optional display name, given either through the constructor
 * or through the DisplayName property.
 */
namespace QUAVADOR.DotNetUtils.Configration
{
    using System;

    /// <summary>
    ///     分析用的特征
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FeatureDisplayAttribute : Attribute
    {
        public FeatureDisplayAttribute()
        {
        }

        public FeatureDisplayAttribute(string displayName)
        {
            this.DisplayName = displayName;
        }

        public string DisplayName { get; set; }
    }
}
