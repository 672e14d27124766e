/*
 * Loads the unit table, a list of ID and unit-string pairs, from the DATA_PATH text resource via
 * CSVConverter. For each row, GetAllData reads cell 0 as the ID and cell 1 as the unit text, and
 * the stored list then answers lookups by key or predicate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tool.Database
{
    public class UnitConfigData
    {
        public int ID;
		public string unit;
    }

    public class UnitConfigDatabase : IDatabase
    {
        public const string DATA_PATH = "Config/UnitConfig";
        private List<UnitConfigData> m_datas;
        public UInt32 TYPE_ID = 23;
        public UnitConfigDatabase() { }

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

        private List<UnitConfigData> GetAllData(string[][] m_datas)
        {
            List<UnitConfigData> all_datas = new List<UnitConfigData>();
            for (int i = 0; i < m_datas.Length; i++)
            {
                UnitConfigData tmpData = new UnitConfigData();

			    // A non-integer ID cell stores 0 rather than skipping the row.
			    if (!int.TryParse(m_datas[i][0].Trim(), out tmpData.ID)){
				    tmpData.ID = 0;
			    }
			
			    // unit is taken as is, without Trim.
			    tmpData.unit=m_datas[i][1];

                all_datas.Add(tmpData);
            }
            return all_datas;
        }

        public UnitConfigData GetDataByKey(int key)
        {
            return m_datas.Find((temp) =>
            {
                return (temp.ID == key);
            });
        }

        public List<UnitConfigData> FindAll(Predicate<UnitConfigData> handler = null)
        {
            // A null handler returns the live list itself, so edits by the caller affect this
            // database.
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
