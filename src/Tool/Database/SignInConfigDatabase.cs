/*
 * Loads the sign-in reward table into SignInConfigData records, each holding an ID, the beizhu and
 * rewardIcon text, and a rewardType and rewardValue. Load reads the resource at DATA_PATH,
 * converts it with CSVConverter and maps the first five cells of each row by position; lookups
 * then work on the resulting list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tool.Database
{
    public class SignInConfigData
    {
        public int ID;
		public string beizhu;
		public string rewardIcon;
		public int rewardType;
		public long rewardValue;
    }

    public class SignInConfigDatabase : IDatabase
    {
        public const string DATA_PATH = "Config/SignInConfig";
        private List<SignInConfigData> m_datas;
        /// <summary>
        /// TYPE_ID is a public field, not a constant, so TypeID returns whatever value it currently
        /// holds.
        /// </summary>
        public UInt32 TYPE_ID = 18;
        public SignInConfigDatabase() { }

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

        private List<SignInConfigData> GetAllData(string[][] m_datas)
        {
            List<SignInConfigData> all_datas = new List<SignInConfigData>();
            for (int i = 0; i < m_datas.Length; i++)
            {
                SignInConfigData tmpData = new SignInConfigData();

			    if (!int.TryParse(m_datas[i][0].Trim(), out tmpData.ID)){
				    tmpData.ID = 0;
			    }
			
			    tmpData.beizhu=m_datas[i][1];
			
			    tmpData.rewardIcon=m_datas[i][2];
			
			    if (!int.TryParse(m_datas[i][3].Trim(), out tmpData.rewardType)){
				    tmpData.rewardType = 0;
			    }
			
			    // rewardValue is parsed as a long under integer rules only, so "1,000" or "2.5"
			    // fails and stores 0.
			    if (!long.TryParse(m_datas[i][4].Trim(), out tmpData.rewardValue)){
				    tmpData.rewardValue = 0;
			    }

                all_datas.Add(tmpData);
            }
            return all_datas;
        }

        public SignInConfigData GetDataByKey(int key)
        {
            // Returns null when no record has the key, and reading a field of that result then
            // throws.
            return m_datas.Find((temp) =>
            {
                return (temp.ID == key);
            });
        }

        public List<SignInConfigData> FindAll(Predicate<SignInConfigData> handler = null)
        {
            if (handler == null)
                return m_datas;
            return m_datas.FindAll(handler);
        }

        public int GetCount()
        {
            return m_datas.Count;
        }
    }
}
