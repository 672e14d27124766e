/*
 * Holds the area table rows and the database that loads them from a CSV resource. Load fetches the
 * text asset, CSVConverter splits it into rows of cells, and GetAllData copies each cell by its
 * EAreaConfig column index into an AreaConfigData. Lookups by ID scan the resulting list in order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tool.Database
{
    public class AreaConfigData
    {
        public int ID;
        public string beizhu;
        public int areaType;
        public string prefabName;
        public int[] ownRoomID;
        public int limit;
        public long buildCost;
        public string areaName;
        public string areaDesc;
        public string area_Icon;
        public int[] initRoomIDs;
        public int queueDeviceID;
        public int propertyType;
        public AreaConfigData() { }
    }
    public class AreaConfigDatabase : IDatabase
    {
        public const string DATA_PATH = "Config/AreaConfig";
        private List<AreaConfigData> m_datas;
        /// <summary>
        /// This is a public field, not a constant. ConfigDataMgr files this database under the
        /// value TypeID returns, so two databases that share a value would overwrite one another.
        /// </summary>
        public uint TYPE_ID = 2;

        public AreaConfigDatabase()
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

		private List<AreaConfigData> GetAllData(string[][] m_datas)
		{
			List<AreaConfigData> allConfigData = new List<AreaConfigData>();
			for (int i = 0; i < m_datas.Length; i++)
			{
				AreaConfigData data = new AreaConfigData();
				if (!Int32.TryParse(m_datas[i][(int)EAreaConfig.ID].Trim(), out data.ID)) data.ID = 0;
				// Text columns are kept as written, without Trim, unlike the numeric and list
				// cells.
				data.beizhu = m_datas[i][(int)EAreaConfig.beizhu];
				if (!Int32.TryParse(m_datas[i][(int)EAreaConfig.areaType].Trim(), out data.areaType)) data.areaType = 0;
				data.prefabName = m_datas[i][(int)EAreaConfig.prefabName];
				data.ownRoomID = CSVConverter.ConvertToArray<int>(m_datas[i][(int)EAreaConfig.ownRoomID].Trim());
				if (!Int32.TryParse(m_datas[i][(int)EAreaConfig.limit].Trim(), out data.limit)) data.limit = 0;
				// buildCost is read as a long, so costs above the int limit of about 2.1 billion
				// are kept. A cell that does not parse becomes 0.
				if (!long.TryParse(m_datas[i][(int)EAreaConfig.buildCost].Trim(), out data.buildCost)) data.buildCost = 0;
				data.areaName = m_datas[i][(int)EAreaConfig.areaName];
				data.areaDesc = m_datas[i][(int)EAreaConfig.areaDesc];
				data.area_Icon = m_datas[i][(int)EAreaConfig.area_Icon];
				data.initRoomIDs = CSVConverter.ConvertToArray<int>(m_datas[i][(int)EAreaConfig.initRoomIDs].Trim());
				if (!Int32.TryParse(m_datas[i][(int)EAreaConfig.queueDeviceID].Trim(), out data.queueDeviceID)) data.queueDeviceID = 0;
				if (!Int32.TryParse(m_datas[i][(int)EAreaConfig.propertyType].Trim(), out data.propertyType)) data.propertyType = 0;
				allConfigData.Add(data);
			}

			return allConfigData;
		}

		public AreaConfigData GetDataByKey(int key)
		{
			// Linear search that returns the first row whose ID matches, or null when none does. A
			// duplicate ID shadows the later rows, and a row whose ID failed to parse matches key
			// 0.
			return m_datas.Find((AreaConfigData temp) => { return temp.ID == key; });
		}

		public List<AreaConfigData> FindAll(Predicate<AreaConfigData> handler = null)
		{
			if (null == handler)
			{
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
