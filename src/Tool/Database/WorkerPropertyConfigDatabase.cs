/*
 * Loads the worker property table into WorkerPropertyConfigData records, each with a name, an icon
 * name, an integer type, a float array and one extra float. Load reads the DATA_PATH resource,
 * CSVConverter turns it into rows, and GetAllData maps six cells per row by position; the list is
 * then searched by key or predicate. Load has to come first, as m_datas is null until then.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Tool.Database
{
    public class WorkerPropertyConfigData
    {
        public int ID;
		public string name;
		public string iconName;
		public int type;
		public float[] param;
		public float paramEx;
    }

    public class WorkerPropertyConfigDatabase : IDatabase
    {
        public const string DATA_PATH = "Config/WorkerPropertyConfig";
        private List<WorkerPropertyConfigData> m_datas;
        public UInt32 TYPE_ID = 26;
        public WorkerPropertyConfigDatabase() { }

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

        private List<WorkerPropertyConfigData> GetAllData(string[][] m_datas)
        {
            List<WorkerPropertyConfigData> all_datas = new List<WorkerPropertyConfigData>();
            for (int i = 0; i < m_datas.Length; i++)
            {
                WorkerPropertyConfigData tmpData = new WorkerPropertyConfigData();

			    if (!int.TryParse(m_datas[i][0].Trim(), out tmpData.ID)){
				    tmpData.ID = 0;
			    }
			
			    // name and iconName keep the raw cell text, including surrounding spaces.
			    tmpData.name=m_datas[i][1];
			
			    tmpData.iconName=m_datas[i][2];
			
			    if (!int.TryParse(m_datas[i][3].Trim(), out tmpData.type)){
				    tmpData.type = 0;
			    }
			
			    // param is a float array and paramEx a single float.
			    tmpData.param=CSVConverter.ConvertToArray<float>(m_datas[i][4].Trim());
			
			    // An empty paramEx cell gives 0; with the invariant culture, "0.25" parses to 0.25
			    // whatever the device culture.
			    if (!float.TryParse(m_datas[i][5].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out tmpData.paramEx)){
				    tmpData.paramEx = 0;
			    }

                all_datas.Add(tmpData);
            }
            return all_datas;
        }

        public WorkerPropertyConfigData GetDataByKey(int key)
        {
            // Returns null when no row has the key.
            return m_datas.Find((temp) =>
            {
                return (temp.ID == key);
            });
        }

        public List<WorkerPropertyConfigData> FindAll(Predicate<WorkerPropertyConfigData> handler = null)
        {
            if (handler == null)
                return m_datas;
            return m_datas.FindAll(handler);
        }

        public int GetCount()
        {
            // Throws NullReferenceException if called before Load.
            return m_datas.Count;
        }
    }
}
