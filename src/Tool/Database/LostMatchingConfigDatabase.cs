/*
 * Loads the lost-matching table from a text resource and keeps one record per row, each with an
 * integer ID and four int arrays. Load reads the asset at DATA_PATH and passes it through
 * CSVConverter into rows of cells. GetAllData then turns each row into a record by fixed column
 * position. Load must run first: until then m_datas is null, and GetDataByKey, FindAll and
 * GetCount throw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tool.Database
{
    public class LostMatchingConfigDatabase : IDatabase
    {
        public const string DATA_PATH = "Config/LostMatchingConfig";
        private List<LostMatchingConfigData> m_datas;
        public UInt32 TYPE_ID = 16;
        public LostMatchingConfigDatabase() { }

        public UInt32 TypeID()
        {
            return TYPE_ID;
        }

        public string DataPath()
        {
            return DATA_PATH;
        }

        public void Load()
        {
            TextAsset csv = Resources.Load<TextAsset>(DataPath());
            m_datas = GetAllData(CSVConverter.SerializeCSVData(csv));
        }

        private List<LostMatchingConfigData> GetAllData(string[][] m_datas)
        {
            List<LostMatchingConfigData> all_datas = new List<LostMatchingConfigData>();
            for (int i = 0; i < m_datas.Length; i++)
            {
                LostMatchingConfigData tmpData = new LostMatchingConfigData();

			    // An ID cell that does not parse as an int, such as "12.0" or an empty cell,
			    // leaves ID 0, so several rows can share key 0.
			    if (!int.TryParse(m_datas[i][0].Trim(), out tmpData.ID)){
				    tmpData.ID = 0;
			    }
			
			    tmpData.privateSucceed=CSVConverter.ConvertToArray<int>(m_datas[i][1].Trim());
			
			    tmpData.privateFail=CSVConverter.ConvertToArray<int>(m_datas[i][2].Trim());
			
			    tmpData.returnSucceed=CSVConverter.ConvertToArray<int>(m_datas[i][3].Trim());
			
			    tmpData.returnFail=CSVConverter.ConvertToArray<int>(m_datas[i][4].Trim());

                all_datas.Add(tmpData);
            }
            return all_datas;
        }

        public LostMatchingConfigData GetDataByKey(int key)
        {
            // A linear scan that returns the first record with that ID, or null when none matches.
            return m_datas.Find((temp) =>
            {
                return (temp.ID == key);
            });
        }

        public List<LostMatchingConfigData> FindAll(Predicate<LostMatchingConfigData> handler = null)
        {
            if (handler == null)
                return m_datas;
            return m_datas.FindAll(handler);
        }

        public int GetCount()
        {
            return m_datas.Count;
        }
    }
}
