/*
 * Loads the worker level table into WorkerLvlConfigData records of ID, beizhu, level and a double
 * lvlupCosts. Load fetches the DATA_PATH resource, CSVConverter splits it into rows, and
 * GetAllData reads four cells per row by position; lookups then search that list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Tool.Database
{
    public class WorkerLvlConfigData
    {
        public int ID;
		public string beizhu;
		public int level;
		public double lvlupCosts;
    }

    public class WorkerLvlConfigDatabase : IDatabase
    {
        public const string DATA_PATH = "Config/WorkerLvlConfig";
        private List<WorkerLvlConfigData> m_datas;
        public UInt32 TYPE_ID = 25;
        public WorkerLvlConfigDatabase() { }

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

        private List<WorkerLvlConfigData> GetAllData(string[][] m_datas)
        {
            List<WorkerLvlConfigData> all_datas = new List<WorkerLvlConfigData>();
            for (int i = 0; i < m_datas.Length; i++)
            {
                WorkerLvlConfigData tmpData = new WorkerLvlConfigData();

			    if (!int.TryParse(m_datas[i][0].Trim(), out tmpData.ID)){
				    tmpData.ID = 0;
			    }
			
			    tmpData.beizhu=m_datas[i][1];
			
			    // level falls back to 0 on a cell that is empty or not an integer.
			    if (!int.TryParse(m_datas[i][2].Trim(), out tmpData.level)){
				    tmpData.level = 0;
			    }
			
			    // The invariant culture fixes "." as the decimal mark: "1.5" gives 1.5 on any
			    // device, while "1,5" fails and stores 0, since NumberStyles.Float allows no group
			    // separators.
			    if (!double.TryParse(m_datas[i][3].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out tmpData.lvlupCosts)){
				    tmpData.lvlupCosts = 0;
			    }

                all_datas.Add(tmpData);
            }
            return all_datas;
        }

        public WorkerLvlConfigData GetDataByKey(int key)
        {
            // Scans from the first row, so the first record with a matching ID wins.
            return m_datas.Find((temp) =>
            {
                return (temp.ID == key);
            });
        }

        public List<WorkerLvlConfigData> FindAll(Predicate<WorkerLvlConfigData> handler = null)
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
