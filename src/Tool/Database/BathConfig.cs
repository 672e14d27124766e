/*
 * Defines the bath table row and the database that fills it from a CSV resource, following the
 * same Load, GetAllData and lookup path as the other tables. Each row is mapped by EBathConfig
 * column index, numbers are parsed with a 0 fallback, and list columns go through
 * CSVConverter.ConvertToArray.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tool.Database
{
    public class BathConfigData
    {
        public int ID;
        public string beizhu;
        public string prefabName;
        public string bathIcon;
        public string name;
        public string bathDesc;
        public int starCount;
        public long nextLimit;
        public double[] exp;
        public int[] ownAreaIDs;
        public BathConfigData() { }
    }
    public class BathConfigDatabase : IDatabase
    {
        public const string DATA_PATH = "Config/BathConfig";
        private List<BathConfigData> m_datas;
        public uint TYPE_ID = 3;

        public BathConfigDatabase()
        {
        }

        public uint TypeID()
        {
            return TYPE_ID;
        }

        public string DataPath()
        {
            return DATA_PATH;
        }

        public void Load()
        {
            TextAsset textAsset = Resources.Load<TextAsset>(this.DataPath());
            m_datas = GetAllData(CSVConverter.SerializeCSVData(textAsset));
        }

		private List<BathConfigData> GetAllData(string[][] m_datas)
		{
			List<BathConfigData> allConfigData = new List<BathConfigData>();
			for (int i = 0; i < m_datas.Length; i++)
			{
				BathConfigData data = new BathConfigData();
				if (!Int32.TryParse(m_datas[i][(int)EBathConfig.ID].Trim(), out data.ID)) data.ID = 0;
				data.beizhu = m_datas[i][(int)EBathConfig.beizhu];
				data.prefabName = m_datas[i][(int)EBathConfig.prefabName];
				data.bathIcon = m_datas[i][(int)EBathConfig.bathIcon];
				data.name = m_datas[i][(int)EBathConfig.name];
				data.bathDesc = m_datas[i][(int)EBathConfig.bathDesc];
				if (!Int32.TryParse(m_datas[i][(int)EBathConfig.starCount].Trim(), out data.starCount)) data.starCount = 0;
				// nextLimit is parsed as a long, so values beyond the int range are kept. A cell
				// that fails to parse gives 0.
				if (!long.TryParse(m_datas[i][(int)EBathConfig.nextLimit].Trim(), out data.nextLimit)) data.nextLimit = 0;
				// exp is an array of doubles split by CSVConverter rather than here, so how its
				// decimals are read depends on that converter, not on the invariant culture used
				// elsewhere.
				data.exp = CSVConverter.ConvertToArray<double>(m_datas[i][(int)EBathConfig.exp].Trim());
				data.ownAreaIDs = CSVConverter.ConvertToArray<int>(m_datas[i][(int)EBathConfig.ownAreaIDs].Trim());
				allConfigData.Add(data);
			}

			return allConfigData;
		}

		public BathConfigData GetDataByKey(int key)
		{
			return m_datas.Find((BathConfigData temp) => { return temp.ID == key; });
		}

		public List<BathConfigData> FindAll(Predicate<BathConfigData> handler = null)
		{
			if (null == handler)
			{
				// With no predicate the stored list itself is returned, not a copy, so a caller
				// that adds or removes items changes what every later lookup sees.
				return m_datas;
			}
			return m_datas.FindAll(handler);
		}

		public int GetCount()
		{
			return m_datas.Count;
		}
	}
}
