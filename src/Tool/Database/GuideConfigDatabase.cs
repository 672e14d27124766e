/*
 * Loads the guide steps from Resources and reads each row's cells 0 to 14 by position into one
 * GuideConfigData, then looks steps up by their ID column. Load must run first, since m_datas is
 * null until then. Numeric cells that fail to parse leave 0, and list cells go through
 * CSVConverter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Tool.Database
{
    /// <summary>
    /// Guide steps from Config/GuideConfig, keyed by ID; columns in the field order of GuideConfigData.
    /// </summary>
    public class GuideConfigDatabase : IDatabase
    {
        public const string DATA_PATH = "Config/GuideConfig";
        private List<GuideConfigData> m_datas;
        public UInt32 TYPE_ID = 11;
        public GuideConfigDatabase() { }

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

        private List<GuideConfigData> GetAllData(string[][] m_datas)
        {
            List<GuideConfigData> all_datas = new List<GuideConfigData>();
            for (int i = 0; i < m_datas.Length; i++)
            {
                GuideConfigData tmpData = new GuideConfigData();

			    // An ID cell that does not parse becomes 0, so several bad rows would all share ID
			    // 0.
			    if (!int.TryParse(m_datas[i][0].Trim(), out tmpData.ID)){
				    tmpData.ID = 0;
			    }

			    if (!int.TryParse(m_datas[i][1].Trim(), out tmpData.nextGuideID)){
				    tmpData.nextGuideID = 0;
			    }

			    if (!int.TryParse(m_datas[i][2].Trim(), out tmpData.needMask)){
				    tmpData.needMask = 0;
			    }

			    if (!int.TryParse(m_datas[i][3].Trim(), out tmpData.leftRightMask)){
				    tmpData.leftRightMask = 0;
			    }

			    if (!int.TryParse(m_datas[i][4].Trim(), out tmpData.needTxt)){
				    tmpData.needTxt = 0;
			    }

			    // Parsed as floats by CSVConverter; what the values mean is left to the code that
			    // reads txtPos.
			    tmpData.txtPos=CSVConverter.ConvertToArray<float>(m_datas[i][5].Trim());

			    // Kept raw, not trimmed, unlike the parsed columns, so any spaces around the text
			    // stay in the value; marks and eventName are handled the same way.
			    tmpData.strIndex=m_datas[i][6];

			    if (!int.TryParse(m_datas[i][7].Trim(), out tmpData.anyClick2Continue)){
				    tmpData.anyClick2Continue = 0;
			    }

			    // Each element stays a string, so the path parts keep whatever CSVConverter leaves
			    // in them.
			    tmpData.guideObjPath=CSVConverter.ConvertToArray<string>(m_datas[i][8].Trim());

			    tmpData.guideObjPos=CSVConverter.ConvertToArray<float>(m_datas[i][9].Trim());

			    tmpData.moveFingerPos=CSVConverter.ConvertToArray<float>(m_datas[i][10].Trim());

			    // Invariant culture, so a decimal point reads the same under every locale.
			    if (!float.TryParse(m_datas[i][11].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out tmpData.timerToNext)){
				    tmpData.timerToNext = 0;
			    }

			    if (!int.TryParse(m_datas[i][12].Trim(), out tmpData.cantClickToNext)){
				    tmpData.cantClickToNext = 0;
			    }

			    tmpData.marks=m_datas[i][13];

			    tmpData.eventName=m_datas[i][14];

                all_datas.Add(tmpData);
            }
            return all_datas;
        }

        /// <summary>
        /// A linear search that returns the first row with this ID, so any later row with a
        /// duplicate ID is never found. When no row matches, List.Find returns the type's default
        /// value.
        /// </summary>
        public GuideConfigData GetDataByKey(int key)
        {
            return m_datas.Find((temp) =>
            {
                return (temp.ID == key);
            });
        }

        public List<GuideConfigData> FindAll(Predicate<GuideConfigData> handler = null)
        {
            if (handler == null)
            {
                // Returns the stored list itself, not a copy, so changes to it affect later
                // lookups.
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
