/*
 * Contract for a data table that reports a type ID and its data path and loads itself.
 */
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

namespace Tool.Database
{
    public interface IDatabase
    {
        uint TypeID();
       
        string DataPath();

        void Load();
    }
}
