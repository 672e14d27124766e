/*
 * Loads the task table into TaskConfigData records, each with integer sort, type and count fields,
 * a double target, a two-level reward array and three text cells. Load gets the DATA_PATH
 * resource, CSVConverter turns it into rows, and GetAllData reads nine cells per row by position.
 * Lookups then search the stored list, so Load has to come first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Tool.Database
{
    public class TaskConfigData
    {
        public int ID;
		public int sort;
		public int taskType;
		public int targetCount;
		public double target;
		public double[][] reward;
		public string taskDesc;
		public string taskSketch;
		public string beizhu;
    }

    public class TaskConfigDatabase : IDatabase
    {
        public const string DATA_PATH = "Config/TaskConfig";
        private List<TaskConfigData> m_datas;
        public UInt32 TYPE_ID = 21;
        public TaskConfigDatabase() { }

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

        private List<TaskConfigData> GetAllData(string[][] m_datas)
        {
            List<TaskConfigData> all_datas = new List<TaskConfigData>();
            for (int i = 0; i < m_datas.Length; i++)
            {
                TaskConfigData tmpData = new TaskConfigData();

			    if (!int.TryParse(m_datas[i][0].Trim(), out tmpData.ID)){
				    tmpData.ID = 0;
			    }
			
			    // sort, taskType and targetCount each fall back to 0 on an empty or non-integer
			    // cell; for example, "3 " trims and parses to 3, but "3.0" gives 0.
			    if (!int.TryParse(m_datas[i][1].Trim(), out tmpData.sort)){
				    tmpData.sort = 0;
			    }
			
			    if (!int.TryParse(m_datas[i][2].Trim(), out tmpData.taskType)){
				    tmpData.taskType = 0;
			    }
			
			    if (!int.TryParse(m_datas[i][3].Trim(), out tmpData.targetCount)){
				    tmpData.targetCount = 0;
			    }
			
			    // target is a double parsed in the invariant culture, as the table writes it. A failed
			    // parse leaves 0.
			    if (!double.TryParse(m_datas[i][4].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out tmpData.target)){
				    tmpData.target = 0;
			    }
			
			    // reward is a double[][] and so goes through ConvertToMultiArray instead of
			    // ConvertToArray.
			    tmpData.reward=CSVConverter.ConvertToMultiArray<double>(m_datas[i][5].Trim());
			
			    // taskDesc, taskSketch and beizhu keep the raw cell, spaces included.
			    tmpData.taskDesc=m_datas[i][6];
			
			    tmpData.taskSketch=m_datas[i][7];
			
			    tmpData.beizhu=m_datas[i][8];

                all_datas.Add(tmpData);
            }
            return all_datas;
        }

        public TaskConfigData GetDataByKey(int key)
        {
            // A linear search in row order; with duplicate IDs, only the first row is ever
            // returned.
            return m_datas.Find((temp) =>
            {
                return (temp.ID == key);
            });
        }

        public List<TaskConfigData> FindAll(Predicate<TaskConfigData> handler = null)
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
