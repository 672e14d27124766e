/*
 * Defines the device table row and loads it from a CSV resource with the same Load, GetAllData and
 * lookup flow as the other config tables, mapping each row by EDeviceConfig column index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tool.Database
{
    public class DeviceConfigData
    {
        /// <summary>
        /// Serves as the lookup key in place of the ID field the other tables use; GetDataByKey
        /// matches against it.
        /// </summary>
        public int deviceID;
        public int taskType;
        public string beizhu;
        public string IconName;
        public int[] lvlConfigIDs;
        public int priority;
        public int[] propertyType;
        public DeviceConfigData() { }
    }
    public class DeviceConfigDatabase : IDatabase
    {
        public const string DATA_PATH = "Config/DeviceConfig";
        private List<DeviceConfigData> m_datas;
        public uint TYPE_ID = 5;

        public DeviceConfigDatabase()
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

		private List<DeviceConfigData> GetAllData(string[][] m_datas)
		{
			List<DeviceConfigData> allConfigData = new List<DeviceConfigData>();
			for (int i = 0; i < m_datas.Length; i++)
			{
				DeviceConfigData data = new DeviceConfigData();
				// A deviceID that fails to parse becomes 0, and the row stays in the list,
				// reachable only through key 0 or FindAll.
				if (!Int32.TryParse(m_datas[i][(int)EDeviceConfig.deviceID].Trim(), out data.deviceID)) data.deviceID = 0;
				if (!Int32.TryParse(m_datas[i][(int)EDeviceConfig.taskType].Trim(), out data.taskType)) data.taskType = 0;
				data.beizhu = m_datas[i][(int)EDeviceConfig.beizhu];
				data.IconName = m_datas[i][(int)EDeviceConfig.IconName];
				data.lvlConfigIDs = CSVConverter.ConvertToArray<int>(m_datas[i][(int)EDeviceConfig.lvlConfigIDs].Trim());
				if (!Int32.TryParse(m_datas[i][(int)EDeviceConfig.priority].Trim(), out data.priority)) data.priority = 0;
				data.propertyType = CSVConverter.ConvertToArray<int>(m_datas[i][(int)EDeviceConfig.propertyType].Trim());
				allConfigData.Add(data);
			}

			return allConfigData;
		}

		public DeviceConfigData GetDataByKey(int key)
		{
			// Matches on deviceID, so ConfigDataMgr.getDeviceConfigData(n) returns the first row
			// whose deviceID is n, or null.
			return m_datas.Find((DeviceConfigData temp) => { return temp.deviceID == key; });
		}

		public List<DeviceConfigData> FindAll(Predicate<DeviceConfigData> handler = null)
		{
			if (null == handler)
			{
				return m_datas;
			}
			return m_datas.FindAll(handler);
		}

		public int GetCount()
		{
			// Counts every parsed row, including rows whose numbers fell back to 0.
			return m_datas.Count;
		}
	}
}
