/*
 * Loads purchasable goods from the InPurchaseGoodsConfig CSV resource and finds them by integer
 * ID. Load fetches the text asset, CSVConverter.SerializeCSVData yields rows of cells, and
 * GetAllData builds one InPurchaseGoodsConfigData per row from five positional columns. The query
 * methods read the list Load stores.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Tool.Database
{public class InPurchaseGoodsConfigData
	{
		public int ID;
		public string goodsID;
		public string name;
		public float priceUSD;
		public float priceCNY;
	}
	public class InPurchaseGoodsConfigDatabase : IDatabase
	{
		public const string DATA_PATH = "Config/InPurchaseGoodsConfig";
		private List<InPurchaseGoodsConfigData> m_datas;
		public uint TYPE_ID = 12;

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
			TextAsset text = Resources.Load<TextAsset>(DataPath());
			m_datas = GetAllData(CSVConverter.SerializeCSVData(text));
		}
	
		private List<InPurchaseGoodsConfigData> GetAllData(string[][] m_datas)
		{
			List<InPurchaseGoodsConfigData> list = new List<InPurchaseGoodsConfigData>();
			int length = m_datas.Length;
			for (int i = 0; i < length; i++)
			{
				InPurchaseGoodsConfigData inPurchaseGoodsConfigData = new InPurchaseGoodsConfigData();
				if (!int.TryParse(m_datas[i][0].Trim(), out inPurchaseGoodsConfigData.ID))
				{
					inPurchaseGoodsConfigData.ID = (0);
				}
				// goodsID and name keep the raw cell text, surrounding spaces included; only
				// numeric cells are trimmed.
				inPurchaseGoodsConfigData.goodsID = (m_datas[i][1]);
				inPurchaseGoodsConfigData.name = (m_datas[i][2]);
				// Prices parse as invariant-culture floats: "0.99" gives 0.99f, while "0,99" or an
				// empty cell gives 0.
				if (!float.TryParse(m_datas[i][3].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out inPurchaseGoodsConfigData.priceUSD))
				{
					inPurchaseGoodsConfigData.priceUSD = (0f);
				}
				if (!float.TryParse(m_datas[i][4].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out inPurchaseGoodsConfigData.priceCNY))
				{
					inPurchaseGoodsConfigData.priceCNY = (0f);
				}
				list.Add(inPurchaseGoodsConfigData);
			}
			return list;
		}

		public InPurchaseGoodsConfigData GetDataByKey(int key)
		{
			// Looks up by the numeric ID column, not the goodsID string; returns the first match
			// or null.
			return this.m_datas.Find((InPurchaseGoodsConfigData temp) =>
			{
				return temp.ID == key;
			});
		}

		public List<InPurchaseGoodsConfigData> FindAll(Predicate<InPurchaseGoodsConfigData>handler = null)
		{
			if (handler == null)
			{
				return this.m_datas;
			}
			return this.m_datas.FindAll(handler);
		}

		public int GetCount()
		{
			return this.m_datas.Count;
		}
	}
}
