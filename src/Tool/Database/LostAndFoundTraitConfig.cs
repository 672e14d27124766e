/*
 * Loads trait text rows from the LostAndFoundTraitConfig CSV resource into a list and serves them
 * by ID. Load reads the text asset, and GetAllData maps columns 0 to 2 of each row onto an ID and
 * two strings. The lookup methods assume Load has already filled the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tool.Database
{public class LostAndFoundTraitConfigData
	{
		public int ID;
		public string strTrait;
		public string beizhu;
	}
	public class LostAndFoundTraitConfigDatabase : IDatabase
	{
		public const string DATA_PATH = "Config/LostAndFoundTraitConfig";
		private List<LostAndFoundTraitConfigData> m_datas;
		public uint TYPE_ID = 15;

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
	
		private List<LostAndFoundTraitConfigData> GetAllData(string[][] m_datas)
		{
			List<LostAndFoundTraitConfigData> list = new List<LostAndFoundTraitConfigData>();
			int length = m_datas.Length;
			for (int i = 0; i < length; i++)
			{
				LostAndFoundTraitConfigData lostAndFoundTraitConfigData = new LostAndFoundTraitConfigData();
				if (!int.TryParse(m_datas[i][0].Trim(), out lostAndFoundTraitConfigData.ID))
				{
					lostAndFoundTraitConfigData.ID = (0);
				}
				// Strings are stored untrimmed, unlike the ID cell, which is trimmed before
				// parsing and becomes 0 if it is not an integer.
				lostAndFoundTraitConfigData.strTrait = (m_datas[i][1]);
				lostAndFoundTraitConfigData.beizhu = (m_datas[i][2]);
				list.Add(lostAndFoundTraitConfigData);
			}
			return list;
		}

		public LostAndFoundTraitConfigData GetDataByKey(int key)
		{
			return this.m_datas.Find((LostAndFoundTraitConfigData temp) =>
			{
				// Returns null when no row has this ID.
				return temp.ID == key;
			});
		}

		public List<LostAndFoundTraitConfigData> FindAll(Predicate<LostAndFoundTraitConfigData>handler = null)
		{
			if (handler == null)
			{
				// The unfiltered result is the shared list, not a copy.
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
