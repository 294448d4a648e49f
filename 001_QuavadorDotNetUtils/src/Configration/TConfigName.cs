/*
 * Serializable enums naming font settings for the Normer and Measure text groups, and three
 * storage types.
 */
using System;

namespace QUAVADOR.DotNetUtils.Configration
{
    [Serializable]
    public enum TConfigNames
    {
        Text_Normer_FontFamily,
        Text_Normer_FontSize,
        Text_Normer_FontScale,
        //文字特性－计算书
        Text_Measure_FontFamily,
        Text_Measure_FontSize,
        Text_Measure_FontScale
    }

    [Serializable]
    public enum TStoreTypes
    {
        /// <summary>
        /// Starts at 1, so an uninitialized TStoreTypes holds 0, which names no member.
        /// </summary>
        Integer = 1,
        Double = 2,
        String = 3,
    }
}
