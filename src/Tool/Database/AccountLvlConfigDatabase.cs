/*
 * Turns the account level CSV resource into a list of rows and answers lookups on it. Load reads
 * the text asset, CSVConverter splits it into rows of cells, and GetAllData maps each row by the
 * column positions of EAccountLvlConfig. GetDataByKey, FindAll and GetCount all read the list that
 * Load sets, so Load has to run first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Tool.Database
{
    public class AccountLvlConfigDatabase : IDatabase
    {
        public const string DATA_PATH = "Config/AccountLvlConfig";
        private List<AccountLvlConfigData> m_datas;
        public uint TYPE_ID = 1;

        public AccountLvlConfigDatabase()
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

		private List<AccountLvlConfigData> GetAllData(string[][] m_datas)
		{
			List<AccountLvlConfigData> allConfigData = new List<AccountLvlConfigData>();
			for (int i = 0; i < m_datas.Length; i++)
			{
				AccountLvlConfigData data = new AccountLvlConfigData();
				if (!Int32.TryParse(m_datas[i][(int)EAccountLvlConfig.ID].Trim(), out data.ID)) data.ID = 0;
				if (!Int32.TryParse(m_datas[i][(int)EAccountLvlConfig.lvl].Trim(), out data.lvl)) data.lvl = 0;
				// Parsed with the invariant culture so a decimal point reads the same under any
				// device locale: "1500.5" gives 1500.5 everywhere, and an empty or malformed cell
				// gives 0.
				if (!Double.TryParse(m_datas[i][(int)EAccountLvlConfig.lvlup_cost_exp].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out data.lvlupCostExp)) data.lvlupCostExp = 0;
				allConfigData.Add(data);
			}

			return allConfigData;
		}

		public AccountLvlConfigData GetDataByKey(int key)
		{
			return m_datas.Find((AccountLvlConfigData temp) => { return temp.ID == key; });
		}

		public List<AccountLvlConfigData> FindAll(Predicate<AccountLvlConfigData> handler = null)
		{
			if (null == handler)
			{
				return m_datas;
			}
			return m_datas.FindAll(handler);
		}

		public int GetCount()
		{
			return m_datas.Count;
		}
	}
}
