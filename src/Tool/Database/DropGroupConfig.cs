/*
 * Loads drop-group rows from a CSV resource and looks them up by dropIndex. Load fetches the text
 * asset, CSVConverter.SerializeCSVData splits it into rows, and GetAllData maps eight columns per
 * row onto DropGroupConfigData, including two list cells converted to long and int arrays. The
 * lookup methods read the list Load stores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tool.Database
{public class DropGroupConfigData
	{
		public int dropIndex;
		public int dropGroupID;
		public int dropType;
		public long[]	drops;
		public int weight;
		public int[]	dropCount;
		public int allowRepeat;
		public string beizhu;
	}
	public class DropGroupConfigDatabase : IDatabase
	{
		public const string DATA_PATH = "Config/DropGroupConfig";
		private List<DropGroupConfigData> m_datas;
		public uint TYPE_ID = 8;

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
	
		private List<DropGroupConfigData> GetAllData(string[][] m_datas)
		{
			List<DropGroupConfigData> list = new List<DropGroupConfigData>();
			int length = m_datas.Length;
			for (int i = 0; i < length; i++)
			{
				DropGroupConfigData dropGroupConfigData = new DropGroupConfigData();
				// Row cells 0 to 7 are read by position; numbers that fail to parse fall back to
				// 0.
				if (!int.TryParse(m_datas[i][0].Trim(), out dropGroupConfigData.dropIndex))
				{
					dropGroupConfigData.dropIndex = (0);
				}
				if (!int.TryParse(m_datas[i][1].Trim(), out dropGroupConfigData.dropGroupID))
				{
					dropGroupConfigData.dropGroupID = (0);
				}
				if (!int.TryParse(m_datas[i][2].Trim(), out dropGroupConfigData.dropType))
				{
					dropGroupConfigData.dropType = (0);
				}
				// drops and dropCount come from CSVConverter.ConvertToArray on the trimmed cell,
				// with long and int elements respectively.
				dropGroupConfigData.drops =CSVConverter.ConvertToArray<long>(m_datas[i][3].Trim());
				if (!int.TryParse(m_datas[i][4].Trim(), out dropGroupConfigData.weight))
				{
					dropGroupConfigData.weight = (0);
				}
				dropGroupConfigData.dropCount =CSVConverter.ConvertToArray<int>(m_datas[i][5].Trim());
				if (!int.TryParse(m_datas[i][6].Trim(), out dropGroupConfigData.allowRepeat))
				{
					dropGroupConfigData.allowRepeat = (0);
				}
				dropGroupConfigData.beizhu = (m_datas[i][7]);
				list.Add(dropGroupConfigData);
			}
			return list;
		}

		public DropGroupConfigData GetDataByKey(int key)
		{
			return this.m_datas.Find((DropGroupConfigData temp) =>
			{
				// Matches on dropIndex, so rows sharing a dropGroupID are reached through FindAll
				// with a predicate such as d => d.dropGroupID == g; returns the first match or
				// null.
				return temp.dropIndex == key;
			});
		}

		public List<DropGroupConfigData> FindAll(Predicate<DropGroupConfigData>handler = null)
		{
			if (handler == null)
			{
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
