/*
 * Loads device level rows from the DeviceLvlConfig CSV resource and serves them by ID. Load reads
 * the text asset, CSVConverter.SerializeCSVData splits it into rows of cells, and GetAllData maps
 * 14 positional columns onto each DeviceLvlConfigData. The query methods read the list Load
 * assigns: before Load, GetDataByKey and GetCount throw on the null list, and an unfiltered
 * FindAll returns null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Tool.Database
{public class DeviceLvlConfigData
	{
		public int ID;
		public string beizhu;
		public int deviceID;
		public int level;
		public string prefabName;
		public string deviceName;
		public string deviceDesc;
		public int starLimit;
		public int costType;
		public double lvlupCosts;
		public int propertyType;
		public double propertyIncome;
		public int exp;
		public float[]	localPos;
	}
	public class DeviceLvlConfigDatabase : IDatabase
	{
		public const string DATA_PATH = "Config/DeviceLvlConfig";
		private List<DeviceLvlConfigData> m_datas;
		public uint TYPE_ID = 6;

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
			TextAsset text = Resources.Load<TextAsset>(DataPath());
			m_datas = GetAllData(CSVConverter.SerializeCSVData(text));
		}
	
		private List<DeviceLvlConfigData> GetAllData(string[][] m_datas)
		{
			List<DeviceLvlConfigData> list = new List<DeviceLvlConfigData>();
			int length = m_datas.Length;
			for (int i = 0; i < length; i++)
			{
				DeviceLvlConfigData deviceLvlConfigData = new DeviceLvlConfigData();
				// Each row needs cells 0 to 13 or indexing throws; a blank or non-integer numeric
				// cell becomes 0, so " 5 " gives 5 and "x" gives 0.
				if (!int.TryParse(m_datas[i][0].Trim(), out deviceLvlConfigData.ID))
				{
					deviceLvlConfigData.ID = (0);
				}
				// Text cells keep their raw, untrimmed content.
				deviceLvlConfigData.beizhu = (m_datas[i][1]);
				if (!int.TryParse(m_datas[i][2].Trim(), out deviceLvlConfigData.deviceID))
				{
					deviceLvlConfigData.deviceID = (0);
				}
				if (!int.TryParse(m_datas[i][3].Trim(), out deviceLvlConfigData.level))
				{
					deviceLvlConfigData.level = (0);
				}
				deviceLvlConfigData.prefabName = (m_datas[i][4]);
				deviceLvlConfigData.deviceName = (m_datas[i][5]);
				deviceLvlConfigData.deviceDesc = (m_datas[i][6]);
				if (!int.TryParse(m_datas[i][7].Trim(), out deviceLvlConfigData.starLimit))
				{
					deviceLvlConfigData.starLimit = (0);
				}
				if (!int.TryParse(m_datas[i][8].Trim(), out deviceLvlConfigData.costType))
				{
					deviceLvlConfigData.costType = (0);
				}
				// Costs and income parse with the invariant culture: "1.5" reads as 1.5 on any
				// locale, while "1,5" fails and is stored as 0.0.
				if (!double.TryParse(m_datas[i][9].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out deviceLvlConfigData.lvlupCosts))
				{
					deviceLvlConfigData.lvlupCosts = (0.0);
				}
				if (!int.TryParse(m_datas[i][10].Trim(), out deviceLvlConfigData.propertyType))
				{
					deviceLvlConfigData.propertyType = (0);
				}
				if (!double.TryParse(m_datas[i][11].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out deviceLvlConfigData.propertyIncome))
				{
					deviceLvlConfigData.propertyIncome = (0.0);
				}
				if (!int.TryParse(m_datas[i][12].Trim(), out deviceLvlConfigData.exp))
				{
					deviceLvlConfigData.exp = (0);
				}
				deviceLvlConfigData.localPos =CSVConverter.ConvertToArray<float>(m_datas[i][13].Trim());
				list.Add(deviceLvlConfigData);
			}
			return list;
		}

		/// <summary>
		/// Returns the first row whose ID equals key, or null; duplicate IDs resolve to the earlier
		/// row.
		/// </summary>
		public DeviceLvlConfigData GetDataByKey(int key)
		{
			return this.m_datas.Find((DeviceLvlConfigData temp) =>
			{
				return temp.ID == key;
			});
		}

		public List<DeviceLvlConfigData> FindAll(Predicate<DeviceLvlConfigData>handler = null)
		{
			if (handler == null)
			{
				// Returns the stored list itself, so edits by the caller change the database.
				return this.m_datas;
			}
			return this.m_datas.FindAll(handler);
		}

		public int GetCount()
		{
			return this.m_datas.Count;
		}
	}
}
