/*
 * Loads the turntable table into TurnTableConfigData records holding a reward type and count, an
 * icon name and an icon scale. Load fetches the DATA_PATH resource and CSVConverter splits it into
 * rows. GetAllData maps the first five cells of each row by position, and the list then serves
 * lookups by ID or predicate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Tool.Database
{
    public class TurnTableConfigData
    {
        public int ID;
		public int rewardType;
		public int rewardCount;
		public string iconName;
		public float iconScale;
    }

    public class TurnTableConfigDatabase : IDatabase
    {
        public const string DATA_PATH = "Config/TurnTableConfig";
        /// <summary>
        /// Stays null until Load assigns it; each call to Load replaces the whole list.
        /// </summary>
        private List<TurnTableConfigData> m_datas;
        public UInt32 TYPE_ID = 22;
        public TurnTableConfigDatabase() { }

        public UInt32 TypeID()
        {
            return TYPE_ID;
        }

        public string DataPath()
        {
            return DATA_PATH;
        }

        public void Load()
        {
            TextAsset csv = Resources.Load<TextAsset>(DataPath());
            m_datas = GetAllData(CSVConverter.SerializeCSVData(csv));
        }

        private List<TurnTableConfigData> GetAllData(string[][] m_datas)
        {
            List<TurnTableConfigData> all_datas = new List<TurnTableConfigData>();
            for (int i = 0; i < m_datas.Length; i++)
            {
                TurnTableConfigData tmpData = new TurnTableConfigData();

			    if (!int.TryParse(m_datas[i][0].Trim(), out tmpData.ID)){
				    tmpData.ID = 0;
			    }
			
			    if (!int.TryParse(m_datas[i][1].Trim(), out tmpData.rewardType)){
				    tmpData.rewardType = 0;
			    }
			
			    // rewardCount parses under integer rules, so an empty cell or "1e3" stores 0.
			    if (!int.TryParse(m_datas[i][2].Trim(), out tmpData.rewardCount)){
				    tmpData.rewardCount = 0;
			    }
			
			    // iconName keeps the cell untrimmed.
			    tmpData.iconName=m_datas[i][3];
			
			    // An empty or non-numeric cell gives iconScale 0. The value is parsed in the
			    // invariant culture, as the table writes it.
			    if (!float.TryParse(m_datas[i][4].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out tmpData.iconScale)){
				    tmpData.iconScale = 0;
			    }

                all_datas.Add(tmpData);
            }
            return all_datas;
        }

        public TurnTableConfigData GetDataByKey(int key)
        {
            // Returns null if no record has the key; m_datas must already be filled by Load, or
            // this throws NullReferenceException.
            return m_datas.Find((temp) =>
            {
                return (temp.ID == key);
            });
        }

        public List<TurnTableConfigData> FindAll(Predicate<TurnTableConfigData> handler = null)
        {
            if (handler == null)
                return m_datas;
            return m_datas.FindAll(handler);
        }

        public int GetCount()
        {
            // Counts every parsed row, including rows whose ID fell back to 0.
            return m_datas.Count;
        }
    }
}
