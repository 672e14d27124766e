/*
 * Describes a customer row and loads the customer table from a CSV resource into a list that is
 * searched by ID. Load fetches the text asset, CSVConverter splits it into rows, and GetAllData
 * fills one CustomerConfigData per row by ECustomerConfig column index. The ID and move speed are
 * parsed in place with a 0 fallback, text columns are copied untrimmed, and the thirteen integer
 * list columns are each split by CSVConverter.ConvertToArray.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Tool.Database
{
    public class CustomerConfigData
    {
        public int ID;
        public string name;
        public string prefabName;
        public string iconName;
        public float baseMoveSpeed;
        public int[] lostfoundIDs;
        public int[] infoDesc;
        public int[] returnSucceedInfo;
        public int[] returnFailInfo;
        public int[] privateFailInfo;
        public int[] privateSucceedInfo;
        public int[] dialogIDs_wash;
        public int[] dialogIDs_spa;
        public int[] dialogIDs_game;
        public int[] dialogIDs_dining;
        public int[] dialogIDs_inqueue;
        public int[] dialogIDs_moving;
        public int[] dialogIDs_serviceend;
        public CustomerConfigData() { }
    }
    public class CustomerConfigDatabase : IDatabase
    {
        public const string DATA_PATH = "Config/CustomerConfig";
        private List<CustomerConfigData> m_datas;
        public uint TYPE_ID = 4;

        public CustomerConfigDatabase()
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

		private List<CustomerConfigData> GetAllData(string[][] m_datas)
		{
			List<CustomerConfigData> allConfigData = new List<CustomerConfigData>();
			// Produces one output row per input row, in file order, with no filtering. A row
			// shorter than the highest ECustomerConfig index throws IndexOutOfRangeException, and
			// the whole load stops there.
			for (int i = 0; i < m_datas.Length; i++)
			{
				CustomerConfigData data = new CustomerConfigData();
				// A non-numeric ID cell becomes 0, so such a row can be found only with key 0, and
				// then only if no earlier row also has ID 0.
				if (!Int32.TryParse(m_datas[i][(int)ECustomerConfig.ID].Trim(), out data.ID)) data.ID = 0;
				// Text cells are copied untrimmed, unlike the numeric and list cells, so spaces
				// around a name in the CSV stay in the name.
				data.name = m_datas[i][(int)ECustomerConfig.name];
				data.prefabName = m_datas[i][(int)ECustomerConfig.prefabName];
				data.iconName = m_datas[i][(int)ECustomerConfig.iconName];
                // Parsed in the invariant culture, as the table writes it; a value that does not parse sets
                // speed 0, which would leave the customer standing still.
                if (!float.TryParse(m_datas[i][(int)ECustomerConfig.baseMoveSpeed].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out data.baseMoveSpeed)) data.baseMoveSpeed = 0;
				// Each list cell is trimmed before conversion, and the array is stored exactly as
				// the converter returns it.
				data.lostfoundIDs = CSVConverter.ConvertToArray<int>(m_datas[i][(int)ECustomerConfig.lostfoundIDs].Trim());
				data.infoDesc = CSVConverter.ConvertToArray<int>(m_datas[i][(int)ECustomerConfig.infoDesc].Trim());
				data.returnSucceedInfo = CSVConverter.ConvertToArray<int>(m_datas[i][(int)ECustomerConfig.returnSucceedInfo].Trim());
				data.returnFailInfo = CSVConverter.ConvertToArray<int>(m_datas[i][(int)ECustomerConfig.returnFailInfo].Trim());
				data.privateFailInfo = CSVConverter.ConvertToArray<int>(m_datas[i][(int)ECustomerConfig.privateFailInfo].Trim());
				data.privateSucceedInfo = CSVConverter.ConvertToArray<int>(m_datas[i][(int)ECustomerConfig.privateSucceedInfo].Trim());
				data.dialogIDs_wash = CSVConverter.ConvertToArray<int>(m_datas[i][(int)ECustomerConfig.dialogIDs_wash].Trim());
				data.dialogIDs_spa = CSVConverter.ConvertToArray<int>(m_datas[i][(int)ECustomerConfig.dialogIDs_spa].Trim());
				data.dialogIDs_game = CSVConverter.ConvertToArray<int>(m_datas[i][(int)ECustomerConfig.dialogIDs_game].Trim());
				data.dialogIDs_dining = CSVConverter.ConvertToArray<int>(m_datas[i][(int)ECustomerConfig.dialogIDs_dining].Trim());
				data.dialogIDs_inqueue = CSVConverter.ConvertToArray<int>(m_datas[i][(int)ECustomerConfig.dialogIDs_inqueue].Trim());
				data.dialogIDs_moving = CSVConverter.ConvertToArray<int>(m_datas[i][(int)ECustomerConfig.dialogIDs_moving].Trim());
				data.dialogIDs_serviceend = CSVConverter.ConvertToArray<int>(m_datas[i][(int)ECustomerConfig.dialogIDs_serviceend].Trim());
				allConfigData.Add(data);
			}

			return allConfigData;
		}

		public CustomerConfigData GetDataByKey(int key)
		{
			// Scans from the start and returns the first row with a matching ID, or null if no row
			// has that ID.
			return m_datas.Find((CustomerConfigData temp) => { return temp.ID == key; });
		}

		public List<CustomerConfigData> FindAll(Predicate<CustomerConfigData> handler = null)
		{
			if (null == handler)
			{
				return m_datas;
			}
			// List.FindAll builds a new list on each call, unlike the null-predicate path, which
			// hands out the stored list.
			return m_datas.FindAll(handler);
		}

		public int GetCount()
		{
			return m_datas.Count;
		}
	}
}
