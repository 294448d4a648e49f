using System;

namespace QUAVADOR.RevitUtils.ExtensibleStorage
{
    /// <summary>
    /// 用于存储为单个字段的自定义类接口
    /// </summary>
    public interface ICoustomStorage
    {
        /// <summary>
        /// 将数据设置到此类中
        /// </summary>
        /// <param name="value"></param>
        void SetStorage(Object value);

        /// <summary>
        /// 获取存储结构
        /// </summary>
        /// <returns></returns>
        Object GetStorage();
    }
}
