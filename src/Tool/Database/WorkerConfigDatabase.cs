/*
 * Loads the worker table into WorkerConfigData records, one per row, each mixing names, integer
 * and float settings, cost and id arrays, and five dialog id lists. Load reads the DATA_PATH
 * resource, CSVConverter turns it into rows, and GetAllData maps cells 0 to 16 by fixed position.
 * GetDataByKey, FindAll and GetCount all search the list it builds, so Load must run before them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Tool.Database
{
    public class WorkerConfigData
    {
        public int ID;
		public string name;
		public string prefabName;
		public string iconName;
		public string uiName;
		public int natureType;
		public int[] propertyIDs;
		public int unlockStar;
		public int[] lvlConfigIDs;
		public double[] hireCost;
		public float baseMoveSpeed;
		public string letterOfResignation;
		public int[] dialogIDs_idleinoffice;
		public int[] dialogIDs_walking;
		public int[] dialogIDs_angry;
		public int[] dialogIDs_happy;
		public int[] dialogIDs_interview;
    }

    public class WorkerConfigDatabase : IDatabase
    {
        public const string DATA_PATH = "Config/WorkerConfig";
        private List<WorkerConfigData> m_datas;
        public UInt32 TYPE_ID = 24;
        public WorkerConfigDatabase() { }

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

        private List<WorkerConfigData> GetAllData(string[][] m_datas)
        {
            List<WorkerConfigData> all_datas = new List<WorkerConfigData>();
            // Each row must have at least seventeen cells, since index 16 is read for
            // dialogIDs_interview; a shorter row throws and stops the whole load.
            for (int i = 0; i < m_datas.Length; i++)
            {
                WorkerConfigData tmpData = new WorkerConfigData();

			    if (!int.TryParse(m_datas[i][0].Trim(), out tmpData.ID)){
				    tmpData.ID = 0;
			    }
			
			    // The text cells for name, prefabName, iconName and uiName, and
			    // letterOfResignation further on, are not trimmed.
			    tmpData.name=m_datas[i][1];
			
			    tmpData.prefabName=m_datas[i][2];
			
			    tmpData.iconName=m_datas[i][3];
			
			    tmpData.uiName=m_datas[i][4];
			
			    if (!int.TryParse(m_datas[i][5].Trim(), out tmpData.natureType)){
				    tmpData.natureType = 0;
			    }
			
			    tmpData.propertyIDs=CSVConverter.ConvertToArray<int>(m_datas[i][6].Trim());
			
			    // unlockStar uses integer rules, so "2.0" or an empty cell becomes 0.
			    if (!int.TryParse(m_datas[i][7].Trim(), out tmpData.unlockStar)){
				    tmpData.unlockStar = 0;
			    }
			
			    tmpData.lvlConfigIDs=CSVConverter.ConvertToArray<int>(m_datas[i][8].Trim());
			
			    // hireCost is converted as double, not int, unlike the id arrays around it.
			    tmpData.hireCost=CSVConverter.ConvertToArray<double>(m_datas[i][9].Trim());
			
			    // baseMoveSpeed is parsed in the invariant culture, as the table writes it, and falls back
			    // to 0.
			    if (!float.TryParse(m_datas[i][10].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out tmpData.baseMoveSpeed)){
				    tmpData.baseMoveSpeed = 0;
			    }
			
			    tmpData.letterOfResignation=m_datas[i][11];
			
			    // The five dialog columns, 12 to 16, each become an int array through the same
			    // converter.
			    tmpData.dialogIDs_idleinoffice=CSVConverter.ConvertToArray<int>(m_datas[i][12].Trim());
			
			    tmpData.dialogIDs_walking=CSVConverter.ConvertToArray<int>(m_datas[i][13].Trim());
			
			    tmpData.dialogIDs_angry=CSVConverter.ConvertToArray<int>(m_datas[i][14].Trim());
			
			    tmpData.dialogIDs_happy=CSVConverter.ConvertToArray<int>(m_datas[i][15].Trim());
			
			    tmpData.dialogIDs_interview=CSVConverter.ConvertToArray<int>(m_datas[i][16].Trim());

                all_datas.Add(tmpData);
            }
            return all_datas;
        }

        public WorkerConfigData GetDataByKey(int key)
        {
            // Returns the first match by ID, or null.
            return m_datas.Find((temp) =>
            {
                return (temp.ID == key);
            });
        }

        public List<WorkerConfigData> FindAll(Predicate<WorkerConfigData> handler = null)
        {
            // When handler is null, this returns the stored list rather than a copy.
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
