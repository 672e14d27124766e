/*
 * Loads the sound table from the CSV text asset at Config/SoundConfig and turns each row into a
 * SoundConfigData holding ID, SoundName, volume and remark. It then answers lookups by ID or by
 * predicate. Load must run first, because GetDataByKey, FindAll and GetCount all read the list it
 * fills.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Tool.Database
{
    /// <summary>
    /// Sound table from Config/SoundConfig, keyed by ID.
    /// </summary>
    public class SoundConfigDatabase : IDatabase
    {
        public const string DATA_PATH = "Config/SoundConfig";
        private List<SoundConfigData> m_datas;
        public UInt32 TYPE_ID = 19;
        public SoundConfigDatabase() { }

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

        private List<SoundConfigData> GetAllData(string[][] m_datas)
        {
            List<SoundConfigData> all_datas = new List<SoundConfigData>();
            for (int i = 0; i < m_datas.Length; i++)
            {
                SoundConfigData tmpData = new SoundConfigData();

			    // A blank or non-numeric ID cell gives ID 0, and every row must have at least four
			    // cells.
			    if (!int.TryParse(m_datas[i][0].Trim(), out tmpData.ID)){
				    tmpData.ID = 0;
			    }
			
			    tmpData.SoundName=m_datas[i][1];
			
			    // The invariant culture makes "0.5" read as one half whatever the device locale; a
			    // bad cell gives volume 0.
			    if (!float.TryParse(m_datas[i][2].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out tmpData.volume)){
				    tmpData.volume = 0;
			    }
			
			    tmpData.remark=m_datas[i][3];

                all_datas.Add(tmpData);
            }
            return all_datas;
        }

        public SoundConfigData GetDataByKey(int key)
        {
            // Gives the first row with this ID, or null if there is none, so later duplicates are
            // never found here.
            return m_datas.Find((temp) =>
            {
                return (temp.ID == key);
            });
        }

        public List<SoundConfigData> FindAll(Predicate<SoundConfigData> handler = null)
        {
            if (handler == null)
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
