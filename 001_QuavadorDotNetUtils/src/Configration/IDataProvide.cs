/*
 * Contract for moving named configuration data into and out of a string-keyed object map, plus
 * validation.
 */
using System;
using System.Collections.Generic;

namespace QUAVADOR.DotNetUtils.Configration
{
    public interface IDataProvide
    {
        bool LoadData(Dictionary<String, Object> datas);

        bool SaveData(Dictionary<String, Object> datas);

        bool ValidateData();

        string ConfigName { get; }
    }
}
