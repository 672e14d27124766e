/*
 * Loads the global settings table from Resources. CSVConverter.SerializeCSVData turns the text
 * into rows of cells, and GetAllData reads each row's cells 0 to 37 by position into one
 * GlobalConfigData. Lookup is by row index, so GetDataByKey(0) gives the first parsed row. Load
 * must run before GetDataByKey, FindAll or GetCount, because m_datas stays null until then and
 * those calls would throw. Calling Load again rebuilds the list from the asset.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Tool.Database
{
    /// <summary>
    /// Global settings from Config/GlobalConfig: one row, columns in the field order of GlobalConfigData.
    /// The row has no ID, so the key is the row index.
    /// </summary>
    public class GlobalConfigDatabase : IDatabase
    {
        /// <summary>
        /// Resources path without extension, passed to Resources.Load through DataPath.
        /// </summary>
        public const string DATA_PATH = "Config/GlobalConfig";
        private List<GlobalConfigData> m_datas;
        public UInt32 TYPE_ID = 10;
        public GlobalConfigDatabase() { }

        public UInt32 TypeID()
        {
            return TYPE_ID;
        }

        public string DataPath()
        {
            return DATA_PATH;
        }

        /// <summary>
        /// Replaces m_datas with a new list on every call, so earlier references to the old list
        /// keep the old rows.
        /// </summary>
        public void Load()
        {
            TextAsset csv = Resources.Load<TextAsset>(DataPath());
            m_datas = GetAllData(CSVConverter.SerializeCSVData(csv));
        }

        /// <summary>
        /// The parameter shadows the field of the same name, so inside this method m_datas means
        /// the parsed rows, not the stored list.
        /// </summary>
        private List<GlobalConfigData> GetAllData(string[][] m_datas)
        {
            List<GlobalConfigData> all_datas = new List<GlobalConfigData>();
            for (int i = 0; i < m_datas.Length; i++)
            {
                GlobalConfigData tmpData = new GlobalConfigData();

			    // Every row needs at least 38 cells, or indexing throws. A cell that is empty or
			    // not a number leaves the field at 0 instead of failing the load.
			    if (!int.TryParse(m_datas[i][0].Trim(), out tmpData.adCommonCD)){
				    tmpData.adCommonCD = 0;
			    }

			    if (!int.TryParse(m_datas[i][1].Trim(), out tmpData.turnTableLimit)){
				    tmpData.turnTableLimit = 0;
			    }

			    if (!int.TryParse(m_datas[i][2].Trim(), out tmpData.customerPatrolTime)){
				    tmpData.customerPatrolTime = 0;
			    }

			    if (!int.TryParse(m_datas[i][3].Trim(), out tmpData.jobRefreshHour)){
				    tmpData.jobRefreshHour = 0;
			    }

			    // List columns are split by CSVConverter.ConvertToArray, which decides the
			    // separator and what an empty cell gives.
			    tmpData.jobRefreshTime=CSVConverter.ConvertToArray<int>(m_datas[i][4].Trim());

			    if (!int.TryParse(m_datas[i][5].Trim(), out tmpData.jobRefreshCost)){
				    tmpData.jobRefreshCost = 0;
			    }

			    tmpData.techniciandialogIDs_idle=CSVConverter.ConvertToArray<int>(m_datas[i][6].Trim());

			    tmpData.techniciandialogIDs_working=CSVConverter.ConvertToArray<int>(m_datas[i][7].Trim());

			    if (!int.TryParse(m_datas[i][8].Trim(), out tmpData.lostAndFoundInterval)){
				    tmpData.lostAndFoundInterval = 0;
			    }

			    if (!int.TryParse(m_datas[i][9].Trim(), out tmpData.lostAndFoundMax)){
				    tmpData.lostAndFoundMax = 0;
			    }

			    if (!int.TryParse(m_datas[i][10].Trim(), out tmpData.lostAndFoundMin)){
				    tmpData.lostAndFoundMin = 0;
			    }

			    if (!int.TryParse(m_datas[i][11].Trim(), out tmpData.LostAndFoundCD)){
				    tmpData.LostAndFoundCD = 0;
			    }

			    // Same as the int lists, but each element is parsed as float.
			    tmpData.deviceBrokenParam=CSVConverter.ConvertToArray<float>(m_datas[i][12].Trim());

			    tmpData.QueueID=CSVConverter.ConvertToArray<int>(m_datas[i][13].Trim());

			    tmpData.pleadAdsReward=CSVConverter.ConvertToArray<int>(m_datas[i][14].Trim());

			    if (!int.TryParse(m_datas[i][15].Trim(), out tmpData.moodLimit)){
				    tmpData.moodLimit = 0;
			    }

			    if (!int.TryParse(m_datas[i][16].Trim(), out tmpData.dimissionProbability)){
				    tmpData.dimissionProbability = 0;
			    }

			    if (!int.TryParse(m_datas[i][17].Trim(), out tmpData.stayValue)){
				    tmpData.stayValue = 0;
			    }

			    tmpData.workerMoodMinus=CSVConverter.ConvertToArray<int>(m_datas[i][18].Trim());

			    tmpData.workerMoodAdd=CSVConverter.ConvertToArray<int>(m_datas[i][19].Trim());

			    if (!int.TryParse(m_datas[i][20].Trim(), out tmpData.glassHeart)){
				    tmpData.glassHeart = 0;
			    }

			    // Nested lists go through ConvertToMultiArray, giving one inner array per group in
			    // the cell.
			    tmpData.Match3DReward=CSVConverter.ConvertToMultiArray<int>(m_datas[i][21].Trim());

			    tmpData.Match3DMultiply=CSVConverter.ConvertToMultiArray<int>(m_datas[i][22].Trim());

			    if (!int.TryParse(m_datas[i][23].Trim(), out tmpData.gameTime)){
				    tmpData.gameTime = 0;
			    }

			    // The invariant culture makes "0.5" parse the same on machines whose locale writes
			    // decimals with a comma.
			    if (!float.TryParse(m_datas[i][24].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out tmpData.comboLastTime)){
				    tmpData.comboLastTime = 0;
			    }

			    if (!float.TryParse(m_datas[i][25].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out tmpData.releaseForceProp)){
				    tmpData.releaseForceProp = 0;
			    }

			    if (!float.TryParse(m_datas[i][26].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out tmpData.followMovePropXZ)){
				    tmpData.followMovePropXZ = 0;
			    }

			    if (!float.TryParse(m_datas[i][27].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out tmpData.followMovePropY)){
				    tmpData.followMovePropY = 0;
			    }

			    tmpData.addBase=CSVConverter.ConvertToArray<int>(m_datas[i][28].Trim());

			    tmpData.gameTipTimes=CSVConverter.ConvertToArray<int>(m_datas[i][29].Trim());

			    tmpData.frozenTimes=CSVConverter.ConvertToArray<int>(m_datas[i][30].Trim());

			    tmpData.ItemPairCount=CSVConverter.ConvertToArray<int>(m_datas[i][31].Trim());

			    if (!int.TryParse(m_datas[i][32].Trim(), out tmpData.ItemLineCount)){
				    tmpData.ItemLineCount = 0;
			    }

			    if (!int.TryParse(m_datas[i][33].Trim(), out tmpData.ItemRowCount)){
				    tmpData.ItemRowCount = 0;
			    }

			    if (!float.TryParse(m_datas[i][34].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out tmpData.ItemDeltaX)){
				    tmpData.ItemDeltaX = 0;
			    }

			    if (!float.TryParse(m_datas[i][35].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out tmpData.ItemDeltaZ)){
				    tmpData.ItemDeltaZ = 0;
			    }

			    if (!float.TryParse(m_datas[i][36].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out tmpData.posRandom)){
				    tmpData.posRandom = 0;
			    }

			    if (!int.TryParse(m_datas[i][37].Trim(), out tmpData.sweepupBase)){
				    tmpData.sweepupBase = 0;
			    }

                // Rows keep file order, which is why a row's position doubles as its key.
                all_datas.Add(tmpData);
            }
            return all_datas;
        }

        public GlobalConfigData GetDataByKey(int key)
        {
            // Key 0 with one row gives that row; a negative key or a key of 1 or more gives null
            // instead of throwing.
            return key >= 0 && key < m_datas.Count ? m_datas[key] : null;
        }

        public List<GlobalConfigData> FindAll(Predicate<GlobalConfigData> handler = null)
        {
            if (handler == null)
            {
                // With no predicate, this returns the stored list itself, so adding to or removing
                // from it changes what later lookups see.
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
