/*
 * Loads the dialog CSV into a list of DialogConfigData, each with an ID and two text columns, and
 * answers lookups by ID. Load must run before GetDataByKey or GetCount, which read the list it
 * sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tool.Database
{public class DialogConfigData
	{
		public int ID;
		public string dialog;
		public string beizhu;
	}
	public class DialogConfigDatabase : IDatabase
	{
		public const string DATA_PATH = "Config/DialogConfig";
		private List<DialogConfigData> m_datas;
		public uint TYPE_ID = 7;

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
	
		private List<DialogConfigData> GetAllData(string[][] m_datas)
		{
			List<DialogConfigData> list = new List<DialogConfigData>();
			int length = m_datas.Length;
			for (int i = 0; i < length; i++)
			{
				DialogConfigData dialogConfigData = new DialogConfigData();
				// Each row needs at least three cells; a non-numeric ID becomes 0, while dialog
				// and beizhu keep the raw cell text.
				if (!int.TryParse(m_datas[i][0].Trim(), out dialogConfigData.ID))
				{
					dialogConfigData.ID = (0);
				}
				dialogConfigData.dialog = (m_datas[i][1]);
				dialogConfigData.beizhu = (m_datas[i][2]);
				list.Add(dialogConfigData);
			}
			return list;
		}

		public DialogConfigData GetDataByKey(int key)
		{
			return this.m_datas.Find((DialogConfigData temp) =>
			{
				return temp.ID == key;
			});
		}

		public List<DialogConfigData> FindAll(Predicate<DialogConfigData>handler = null)
		{
			if (handler == null)
			{
				// Hands back the live list rather than a copy when no filter is given.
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
