/*
 * Loads lost-and-found rows from a CSV resource and looks them up by their type column. GetAllData
 * reads four positional cells per row: an integer type, a prefab name, and two list cells that
 * CSVConverter.ConvertToArray turns into int arrays. Load must run before the lookups, which share
 * the list it stores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tool.Database
{public class LostAndFoundConfigData
	{
		public int type;
		public string prefabName;
		public int[]	color;
		public int[]	trait;
	}
	public class LostAndFoundConfigDatabase : IDatabase
	{
		public const string DATA_PATH = "Config/LostAndFoundConfig";
		private List<LostAndFoundConfigData> m_datas;
		public uint TYPE_ID = 14;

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
	
		private List<LostAndFoundConfigData> GetAllData(string[][] m_datas)
		{
			List<LostAndFoundConfigData> list = new List<LostAndFoundConfigData>();
			int length = m_datas.Length;
			for (int i = 0; i < length; i++)
			{
				LostAndFoundConfigData lostAndFoundConfigData = new LostAndFoundConfigData();
				// A type cell that fails to parse as an integer is stored as 0.
				if (!int.TryParse(m_datas[i][0].Trim(), out lostAndFoundConfigData.type))
				{
					lostAndFoundConfigData.type = (0);
				}
				lostAndFoundConfigData.prefabName = (m_datas[i][1]);
				lostAndFoundConfigData.color =CSVConverter.ConvertToArray<int>(m_datas[i][2].Trim());
				lostAndFoundConfigData.trait =CSVConverter.ConvertToArray<int>(m_datas[i][3].Trim());
				list.Add(lostAndFoundConfigData);
			}
			return list;
		}

		public LostAndFoundConfigData GetDataByKey(int key)
		{
			return this.m_datas.Find((LostAndFoundConfigData temp) =>
			{
				// The key is type, so several rows with the same type return only the first;
				// FindAll with a predicate reaches the rest. No match gives null.
				return temp.type == key;
			});
		}

		public List<LostAndFoundConfigData> FindAll(Predicate<LostAndFoundConfigData>handler = null)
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
