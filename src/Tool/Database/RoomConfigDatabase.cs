/*
 * Reads the room table from a text resource into RoomConfigData records, one per row, and answers
 * lookups by ID or by predicate. Load fetches the asset at DATA_PATH and hands it to CSVConverter.
 * GetAllData maps the resulting rows onto the sixteen fields by fixed column index, 0 to 15. Load
 * has to be called before any lookup, since m_datas stays null until it runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tool.Database
{
    public class RoomConfigData
    {
        public int ID;
		public string beizhu;
		public int areaID;
		public int grid;
		public int limit;
		public string roomName;
		public int[] ownDeviceIDs;
		public int sort;
		public long buildCost;
		public int initServiceTime;
		public int[] initDeviceID;
		public string areaName;
		public string areaDesc;
		public string area_Icon;
		public int[] propertyType;
		public int taskType;
    }

    public class RoomConfigDatabase : IDatabase
    {
        public const string DATA_PATH = "Config/RoomConfig";
        private List<RoomConfigData> m_datas;
        public UInt32 TYPE_ID = 17;
        public RoomConfigDatabase() { }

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

        /// <summary>
        /// Each row needs at least sixteen cells; a shorter row throws IndexOutOfRangeException and
        /// aborts the whole load.
        /// </summary>
        private List<RoomConfigData> GetAllData(string[][] m_datas)
        {
            List<RoomConfigData> all_datas = new List<RoomConfigData>();
            for (int i = 0; i < m_datas.Length; i++)
            {
                RoomConfigData tmpData = new RoomConfigData();

			    if (!int.TryParse(m_datas[i][0].Trim(), out tmpData.ID)){
				    tmpData.ID = 0;
			    }
			
			    // Text cells such as beizhu, roomName and the area strings are stored untrimmed,
			    // unlike the numeric cells, so surrounding spaces stay.
			    tmpData.beizhu=m_datas[i][1];
			
			    if (!int.TryParse(m_datas[i][2].Trim(), out tmpData.areaID)){
				    tmpData.areaID = 0;
			    }
			
			    if (!int.TryParse(m_datas[i][3].Trim(), out tmpData.grid)){
				    tmpData.grid = 0;
			    }
			
			    if (!int.TryParse(m_datas[i][4].Trim(), out tmpData.limit)){
				    tmpData.limit = 0;
			    }
			
			    tmpData.roomName=m_datas[i][5];
			
			    tmpData.ownDeviceIDs=CSVConverter.ConvertToArray<int>(m_datas[i][6].Trim());
			
			    if (!int.TryParse(m_datas[i][7].Trim(), out tmpData.sort)){
				    tmpData.sort = 0;
			    }
			
			    // buildCost is a long, so values above int range still parse; a failed parse, for
			    // example "1e6" or an empty cell, leaves 0.
			    if (!long.TryParse(m_datas[i][8].Trim(), out tmpData.buildCost)){
				    tmpData.buildCost = 0;
			    }
			
			    if (!int.TryParse(m_datas[i][9].Trim(), out tmpData.initServiceTime)){
				    tmpData.initServiceTime = 0;
			    }
			
			    tmpData.initDeviceID=CSVConverter.ConvertToArray<int>(m_datas[i][10].Trim());
			
			    tmpData.areaName=m_datas[i][11];
			
			    tmpData.areaDesc=m_datas[i][12];
			
			    tmpData.area_Icon=m_datas[i][13];
			
			    tmpData.propertyType=CSVConverter.ConvertToArray<int>(m_datas[i][14].Trim());
			
			    if (!int.TryParse(m_datas[i][15].Trim(), out tmpData.taskType)){
				    tmpData.taskType = 0;
			    }

                all_datas.Add(tmpData);
            }
            return all_datas;
        }

        public RoomConfigData GetDataByKey(int key)
        {
            return m_datas.Find((temp) =>
            {
                return (temp.ID == key);
            });
        }

        public List<RoomConfigData> FindAll(Predicate<RoomConfigData> handler = null)
        {
            // With no predicate the stored list itself is returned, not a copy, so a caller that
            // adds or removes items changes what later lookups see.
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
