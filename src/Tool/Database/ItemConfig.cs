/*
 * Loads item rows from the ItemConfig CSV resource, each with an ID, a model name and an addType
 * value, and looks them up by ItemID. Load must precede GetDataByKey and GetCount, which use the
 * list it assigns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tool.Database
{public class ItemConfigData
	{
		public int ItemID;
		public string ModelName;
		public int addType;
	}
	public class ItemConfigDatabase : IDatabase
	{
		public const string DATA_PATH = "Config/ItemConfig";
		private List<ItemConfigData> m_datas;
		public uint TYPE_ID = 13;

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
	
		private List<ItemConfigData> GetAllData(string[][] m_datas)
		{
			List<ItemConfigData> list = new List<ItemConfigData>();
			int length = m_datas.Length;
			for (int i = 0; i < length; i++)
			{
				ItemConfigData itemConfigData = new ItemConfigData();
				// Rows need at least three cells; a non-numeric ItemID or addType cell becomes 0.
				if (!int.TryParse(m_datas[i][0].Trim(), out itemConfigData.ItemID))
				{
					itemConfigData.ItemID = (0);
				}
				itemConfigData.ModelName = (m_datas[i][1]);
				if (!int.TryParse(m_datas[i][2].Trim(), out itemConfigData.addType))
				{
					itemConfigData.addType = (0);
				}
				list.Add(itemConfigData);
			}
			return list;
		}

		public ItemConfigData GetDataByKey(int key)
		{
			return this.m_datas.Find((ItemConfigData temp) =>
			{
				// Linear search over all rows; a duplicate ItemID resolves to the first row
				// loaded, and a missing one to null.
				return temp.ItemID == key;
			});
		}

		public List<ItemConfigData> FindAll(Predicate<ItemConfigData>handler = null)
		{
			if (handler == null)
			{
				// Unfiltered calls hand out the stored list.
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
