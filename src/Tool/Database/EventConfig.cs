/*
 * Loads event definitions from the EventConfig CSV resource and serves them by ID. Load pulls the
 * text asset and passes the cell rows from CSVConverter.SerializeCSVData to GetAllData. GetAllData
 * builds one EventConfigData per row from 13 positional columns: integers, text, one float
 * probability and a float array. GetDataByKey and GetCount read the list Load assigns, so Load
 * must come first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Tool.Database
{public class EventConfigData
	{
		public int ID;
		public string name;
		public int type;
		public string desc;
		public string btnTxt;
		public string icon;
		public string eventFormIcon;
		public int triggerTimer;
		public float triggerProb;
		public int existTime;
		public int cd_ad;
		public int cd_close;
		public float[]	param;
	}
	public class EventConfigDatabase : IDatabase
	{
		public const string DATA_PATH = "Config/EventConfig";
		private List<EventConfigData> m_datas;
		public uint TYPE_ID = 9;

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
	
		private List<EventConfigData> GetAllData(string[][] m_datas)
		{
			List<EventConfigData> list = new List<EventConfigData>();
			int length = m_datas.Length;
			for (int i = 0; i < length; i++)
			{
				EventConfigData eventConfigData = new EventConfigData();
				// Every row must reach column 12; integer cells that are blank or non-numeric are
				// stored as 0.
				if (!int.TryParse(m_datas[i][0].Trim(), out eventConfigData.ID))
				{
					eventConfigData.ID = (0);
				}
				eventConfigData.name = (m_datas[i][1]);
				if (!int.TryParse(m_datas[i][2].Trim(), out eventConfigData.type))
				{
					eventConfigData.type = (0);
				}
				// Text columns are copied untrimmed.
				eventConfigData.desc = (m_datas[i][3]);
				eventConfigData.btnTxt = (m_datas[i][4]);
				eventConfigData.icon = (m_datas[i][5]);
				eventConfigData.eventFormIcon = (m_datas[i][6]);
				if (!int.TryParse(m_datas[i][7].Trim(), out eventConfigData.triggerTimer))
				{
					eventConfigData.triggerTimer = (0);
				}
				// triggerProb parses with the invariant culture, so "0.25" yields 0.25f regardless
				// of locale, and a failed parse yields 0.
				if (!float.TryParse(m_datas[i][8].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out eventConfigData.triggerProb))
				{
					eventConfigData.triggerProb = (0f);
				}
				if (!int.TryParse(m_datas[i][9].Trim(), out eventConfigData.existTime))
				{
					eventConfigData.existTime = (0);
				}
				if (!int.TryParse(m_datas[i][10].Trim(), out eventConfigData.cd_ad))
				{
					eventConfigData.cd_ad = (0);
				}
				if (!int.TryParse(m_datas[i][11].Trim(), out eventConfigData.cd_close))
				{
					eventConfigData.cd_close = (0);
				}
				eventConfigData.param =CSVConverter.ConvertToArray<float>(m_datas[i][12].Trim());
				list.Add(eventConfigData);
			}
			return list;
		}

		public EventConfigData GetDataByKey(int key)
		{
			// First row with a matching ID, or null.
			return this.m_datas.Find((EventConfigData temp) =>
			{
				return temp.ID == key;
			});
		}

		public List<EventConfigData> FindAll(Predicate<EventConfigData>handler = null)
		{
			if (handler == null)
			{
				// A null predicate returns the stored list itself; a caller that edits it changes
				// what later calls see.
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
