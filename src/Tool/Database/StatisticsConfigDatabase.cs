/*
 * Loads the statistics table, where every column after ID is a list, into StatisticsConfigData
 * records. Load reads the DATA_PATH resource and CSVConverter splits it into rows. GetAllData
 * converts cells 1 to 7 with ConvertToArray into string, float or double arrays by fixed position.
 * The resulting list backs GetDataByKey, FindAll and GetCount, which all need Load to have run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tool.Database
{
    public class StatisticsConfigData
    {
        public int ID;
		public string[] titlePerStar;
		public float[] surpassRatePerStar;
		public double[] rate_ridership;
		public double[] rate_income;
		public double[] rate_worker;
		public double[] rate_microGame;
		public double[] rate_star;
    }

    public class StatisticsConfigDatabase : IDatabase
    {
        public const string DATA_PATH = "Config/StatisticsConfig";
        private List<StatisticsConfigData> m_datas;
        public UInt32 TYPE_ID = 20;
        public StatisticsConfigDatabase() { }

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

        private List<StatisticsConfigData> GetAllData(string[][] m_datas)
        {
            List<StatisticsConfigData> all_datas = new List<StatisticsConfigData>();
            for (int i = 0; i < m_datas.Length; i++)
            {
                StatisticsConfigData tmpData = new StatisticsConfigData();

			    // A row whose ID cell is empty or not an int gets ID 0 and is still added.
			    if (!int.TryParse(m_datas[i][0].Trim(), out tmpData.ID)){
				    tmpData.ID = 0;
			    }
			
			    // Cells are trimmed before conversion, and the element type chosen here must match
			    // the field: titlePerStar uses string and surpassRatePerStar float, while the rate
			    // columns use double.
			    tmpData.titlePerStar=CSVConverter.ConvertToArray<string>(m_datas[i][1].Trim());
			
			    tmpData.surpassRatePerStar=CSVConverter.ConvertToArray<float>(m_datas[i][2].Trim());
			
			    tmpData.rate_ridership=CSVConverter.ConvertToArray<double>(m_datas[i][3].Trim());
			
			    tmpData.rate_income=CSVConverter.ConvertToArray<double>(m_datas[i][4].Trim());
			
			    tmpData.rate_worker=CSVConverter.ConvertToArray<double>(m_datas[i][5].Trim());
			
			    tmpData.rate_microGame=CSVConverter.ConvertToArray<double>(m_datas[i][6].Trim());
			
			    tmpData.rate_star=CSVConverter.ConvertToArray<double>(m_datas[i][7].Trim());

                all_datas.Add(tmpData);
            }
            return all_datas;
        }

        public StatisticsConfigData GetDataByKey(int key)
        {
            return m_datas.Find((temp) =>
            {
                return (temp.ID == key);
            });
        }

        public List<StatisticsConfigData> FindAll(Predicate<StatisticsConfigData> handler = null)
        {
            if (handler == null)
                return m_datas;
            // List.FindAll builds a new list, so unlike the null-predicate path, a caller's
            // changes to it leave m_datas untouched.
            return m_datas.FindAll(handler);
        }

        public int GetCount()
        {
            return m_datas.Count;
        }
    }
}
