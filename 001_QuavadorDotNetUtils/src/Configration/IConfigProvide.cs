/*
 * Contract for loading, saving and validating a configuration held as a string-to-object map,
 * either under its own ConfigName or under an explicitly named configuration.
 */
using System;
using System.Collections.Generic;

namespace QUAVADOR.DotNetUtils.Configration
{
    public interface IConfigProvide 
    {
        bool LoadConfig();

        bool SaveConfig();
        
        bool ValidateConfig();

        bool SaveConfigTo(Dictionary<String, Object> configs) ;

        bool SaveConfigTo(string strConfigName, Dictionary<String, Object> configs);

        Dictionary<String, Object> LoadConfigFrom();

        Dictionary<String, Object> LoadConfigFrom(string strConfigName);

        string ConfigName { get; }
    }
}
