/*
 * Process-wide registry that owns one instance of each config table database and routes typed
 * lookups to them. The constructor registers each database in a dictionary keyed by its TypeID and
 * then calls Load, so all tables are parsed as soon as the manager is built. Each getter finds its
 * database by exact runtime type, then asks it for a row by key or for all rows, and may log a
 * missing row. GlobalData caches the single row of the global table in a static field after the
 * first successful read.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Tool.Database
{
    // 配表的数据管理器，进程级别
    public class ConfigDataMgr : Singleton<ConfigDataMgr>
    {
        /// <summary>
        /// Keyed by each database's TypeID. The field is public, so outside code can reach or
        /// replace entries, and Load walks whatever the dictionary holds at that moment.
        /// </summary>
        public Dictionary<uint, IDatabase> m_Databases;
        /// <summary>
        /// Static cache behind GlobalData. It stays null until a read finds exactly one global row,
        /// and nothing in this class resets it once set.
        /// </summary>
        private static GlobalConfigData mGlobalData;
        public ConfigDataMgr()
        {
            // Created before any registration, since RegisterDataType writes straight into it.
            m_Databases = new Dictionary<uint, IDatabase>();
            // Registration order has no effect on lookups, which go by type. A database must be
            // registered here, before the Load call below, for its table to be read.
            RegisterDataType(new AccountLvlConfigDatabase());
            RegisterDataType(new AreaConfigDatabase());
            RegisterDataType(new BathConfigDatabase());
            RegisterDataType(new CustomerConfigDatabase());
            RegisterDataType(new DeviceConfigDatabase());
            RegisterDataType(new DeviceLvlConfigDatabase());
            RegisterDataType(new DialogConfigDatabase());
            RegisterDataType(new DropGroupConfigDatabase());
            RegisterDataType(new EventConfigDatabase());
            RegisterDataType(new GlobalConfigDatabase());
            RegisterDataType(new GuideConfigDatabase());
            RegisterDataType(new InPurchaseGoodsConfigDatabase());
            RegisterDataType(new ItemConfigDatabase());
            RegisterDataType(new LostAndFoundConfigDatabase());
            RegisterDataType(new LostAndFoundTraitConfigDatabase());
            RegisterDataType(new LostMatchingConfigDatabase());
            RegisterDataType(new RoomConfigDatabase());
            RegisterDataType(new SignInConfigDatabase());
            RegisterDataType(new SoundConfigDatabase());
            RegisterDataType(new StatisticsConfigDatabase());
            RegisterDataType(new TaskConfigDatabase());
            RegisterDataType(new TurnTableConfigDatabase());
            RegisterDataType(new UnitConfigDatabase());
            RegisterDataType(new WorkerConfigDatabase());
            RegisterDataType(new WorkerLvlConfigDatabase());
            RegisterDataType(new WorkerPropertyConfigDatabase());

            // Called from the constructor so that whoever creates the manager gets every table
            // already parsed. The getters below rely on this, since each shown database's list is
            // set only by its Load.
            Load();
        }

        //进程启动时调用，所以表加载必须放在该函数中
        public void Load()
        {
            // Calls each registered database's Load in dictionary enumeration order. An exception
            // from one table stops the loop and leaves the tables still to be enumerated unloaded.
            foreach (var pair in m_Databases)
            {
                pair.Value.Load();
            }
        }
        private T GetDatabase<T>() where T : IDatabase
        {
            // Linear scan over the registered databases, up to 26 entries, comparing exact runtime
            // types, so a subclass of T would not match. It runs on every getter call.
            foreach (var item in m_Databases.Values)
            {
                if (item.GetType() == typeof(T))
                {
                    return (T)item;
                }
            }
            // When nothing matches, the result is default(T), which is null for the class types
            // used here. A getter that then calls GetDataByKey or FindAll on it throws a
            // NullReferenceException.
            return default(T);
        }

        // 注册数据表
        private void RegisterDataType(IDatabase database)
        {
            // Uses indexer assignment rather than Add, so a second database with an already used
            // TypeID replaces the first instead of throwing.
            m_Databases[database.TypeID()] = database;
        }
		/// <summary>
		/// Returns the row whose ID equals nId, or null. With bEmptyLog set, a miss goes to
		/// Debuger.Log; pass false to probe for an ID quietly. For example,
		/// getAccountLvlConfigData(5) with no row 5 logs "AccountLvlConfig Is Null! ID:5" and
		/// returns null.
		/// </summary>
		public AccountLvlConfigData getAccountLvlConfigData(int nId, bool bEmptyLog = true)
		{
			AccountLvlConfigData data = GetDatabase<AccountLvlConfigDatabase>().GetDataByKey(nId);
			// The int.MaxValue test looks at the requested key, not the result: asking for
			// int.MaxValue never logs, and a row stored under that key is still returned normally.
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("AccountLvlConfig Is Null! ID:" + nId);
			return data;
		}
		/// <summary>
		/// Returns whatever FindAll(null) gives. For this table that is the stored list itself, so
		/// callers that change it change the table for everyone.
		/// </summary>
		public List<AccountLvlConfigData> getAllAccountLvlConfigData()
		{
			return GetDatabase<AccountLvlConfigDatabase>().FindAll(null);
		}
		public AreaConfigData getAreaConfigData(int nId, bool bEmptyLog = true)
		{
			AreaConfigData data = GetDatabase<AreaConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("AreaConfig Is Null! ID:" + nId);
			return data;
		}
		public List<AreaConfigData> getAllAreaConfigData()
		{
			return GetDatabase<AreaConfigDatabase>().FindAll(null);
		}
		public BathConfigData getBathConfigData(int nId, bool bEmptyLog = true)
		{
			BathConfigData data = GetDatabase<BathConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("BathConfig Is Null! ID:" + nId);
			return data;
		}
		public List<BathConfigData> getAllBathConfigData()
		{
			return GetDatabase<BathConfigDatabase>().FindAll(null);
		}
		public CustomerConfigData getCustomerConfigData(int nId, bool bEmptyLog = true)
		{
			CustomerConfigData data = GetDatabase<CustomerConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("CustomerConfig Is Null! ID:" + nId);
			return data;
		}
		public List<CustomerConfigData> getAllCustomerConfigData()
		{
			return GetDatabase<CustomerConfigDatabase>().FindAll(null);
		}
		/// <summary>
		/// DeviceConfigDatabase matches nId against deviceID rather than a field named ID. Apart
		/// from that, this getter works the same as the others.
		/// </summary>
		public DeviceConfigData getDeviceConfigData(int nId, bool bEmptyLog = true)
		{
			DeviceConfigData data = GetDatabase<DeviceConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("DeviceConfig Is Null! ID:" + nId);
			return data;
		}
		public List<DeviceConfigData> getAllDeviceConfigData()
		{
			return GetDatabase<DeviceConfigDatabase>().FindAll(null);
		}
		public DeviceLvlConfigData getDeviceLvlConfigData(int nId, bool bEmptyLog = true)
		{
			DeviceLvlConfigData data = GetDatabase<DeviceLvlConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("DeviceLvlConfig Is Null! ID:" + nId);
			return data;
		}
		public List<DeviceLvlConfigData> getAllDeviceLvlConfigData()
		{
			return GetDatabase<DeviceLvlConfigDatabase>().FindAll(null);
		}
		public DialogConfigData getDialogConfigData(int nId, bool bEmptyLog = true)
		{
			DialogConfigData data = GetDatabase<DialogConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("DialogConfig Is Null! ID:" + nId);
			return data;
		}
		public List<DialogConfigData> getAllDialogConfigData()
		{
			return GetDatabase<DialogConfigDatabase>().FindAll(null);
		}
		public DropGroupConfigData getDropGroupConfigData(int nId, bool bEmptyLog = true)
		{
			DropGroupConfigData data = GetDatabase<DropGroupConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("DropGroupConfig Is Null! ID:" + nId);
			return data;
		}
		public List<DropGroupConfigData> getAllDropGroupConfigData()
		{
			return GetDatabase<DropGroupConfigDatabase>().FindAll(null);
		}
		public EventConfigData getEventConfigData(int nId, bool bEmptyLog = true)
		{
			EventConfigData data = GetDatabase<EventConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("EventConfig Is Null! ID:" + nId);
			return data;
		}
		public List<EventConfigData> getAllEventConfigData()
		{
			return GetDatabase<EventConfigDatabase>().FindAll(null);
		}
		/// <summary>
		/// Reads the global table by key like any other table. GlobalData below instead takes the
		/// table's only row without a key.
		/// </summary>
		public GlobalConfigData getGlobalConfigData(int nId, bool bEmptyLog = true)
		{
			GlobalConfigData data = GetDatabase<GlobalConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("GlobalConfig Is Null! ID:" + nId);
			return data;
		}
		public List<GlobalConfigData> getAllGlobalConfigData()
		{
			return GetDatabase<GlobalConfigDatabase>().FindAll(null);
		}
		public GuideConfigData getGuideConfigData(int nId, bool bEmptyLog = true)
		{
			GuideConfigData data = GetDatabase<GuideConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("GuideConfig Is Null! ID:" + nId);
			return data;
		}
		public List<GuideConfigData> getAllGuideConfigData()
		{
			return GetDatabase<GuideConfigDatabase>().FindAll(null);
		}
		public InPurchaseGoodsConfigData getInPurchaseGoodsConfigData(int nId, bool bEmptyLog = true)
		{
			InPurchaseGoodsConfigData data = GetDatabase<InPurchaseGoodsConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("InPurchaseGoodsConfig Is Null! ID:" + nId);
			return data;
		}
		public List<InPurchaseGoodsConfigData> getAllInPurchaseGoodsConfigData()
		{
			return GetDatabase<InPurchaseGoodsConfigDatabase>().FindAll(null);
		}
		public ItemConfigData getItemConfigData(int nId, bool bEmptyLog = true)
		{
			ItemConfigData data = GetDatabase<ItemConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("ItemConfig Is Null! ID:" + nId);
			return data;
		}
		public List<ItemConfigData> getAllItemConfigData()
		{
			return GetDatabase<ItemConfigDatabase>().FindAll(null);
		}
		public LostAndFoundConfigData getLostAndFoundConfigData(int nId, bool bEmptyLog = true)
		{
			LostAndFoundConfigData data = GetDatabase<LostAndFoundConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("LostAndFoundConfig Is Null! ID:" + nId);
			return data;
		}
		public List<LostAndFoundConfigData> getAllLostAndFoundConfigData()
		{
			return GetDatabase<LostAndFoundConfigDatabase>().FindAll(null);
		}
		public LostAndFoundTraitConfigData getLostAndFoundTraitConfigData(int nId, bool bEmptyLog = true)
		{
			LostAndFoundTraitConfigData data = GetDatabase<LostAndFoundTraitConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("LostAndFoundTraitConfig Is Null! ID:" + nId);
			return data;
		}
		public List<LostAndFoundTraitConfigData> getAllLostAndFoundTraitConfigData()
		{
			return GetDatabase<LostAndFoundTraitConfigDatabase>().FindAll(null);
		}
		public LostMatchingConfigData getLostMatchingConfigData(int nId, bool bEmptyLog = true)
		{
			LostMatchingConfigData data = GetDatabase<LostMatchingConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("LostMatchingConfig Is Null! ID:" + nId);
			return data;
		}
		public List<LostMatchingConfigData> getAllLostMatchingConfigData()
		{
			return GetDatabase<LostMatchingConfigDatabase>().FindAll(null);
		}
		public RoomConfigData getRoomConfigData(int nId, bool bEmptyLog = true)
		{
			RoomConfigData data = GetDatabase<RoomConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("RoomConfig Is Null! ID:" + nId);
			return data;
		}
		public List<RoomConfigData> getAllRoomConfigData()
		{
			return GetDatabase<RoomConfigDatabase>().FindAll(null);
		}
		public SignInConfigData getSignInConfigData(int nId, bool bEmptyLog = true)
		{
			SignInConfigData data = GetDatabase<SignInConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("SignInConfig Is Null! ID:" + nId);
			return data;
		}
		public List<SignInConfigData> getAllSignInConfigData()
		{
			return GetDatabase<SignInConfigDatabase>().FindAll(null);
		}
		public SoundConfigData getSoundConfigData(int nId, bool bEmptyLog = true)
		{
			SoundConfigData data = GetDatabase<SoundConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("SoundConfig Is Null! ID:" + nId);
			return data;
		}
		public List<SoundConfigData> getAllSoundConfigData()
		{
			return GetDatabase<SoundConfigDatabase>().FindAll(null);
		}
		public StatisticsConfigData getStatisticsConfigData(int nId, bool bEmptyLog = true)
		{
			StatisticsConfigData data = GetDatabase<StatisticsConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("StatisticsConfig Is Null! ID:" + nId);
			return data;
		}
		public List<StatisticsConfigData> getAllStatisticsConfigData()
		{
			return GetDatabase<StatisticsConfigDatabase>().FindAll(null);
		}
		public TaskConfigData getTaskConfigData(int nId, bool bEmptyLog = true)
		{
			TaskConfigData data = GetDatabase<TaskConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("TaskConfig Is Null! ID:" + nId);
			return data;
		}
		public List<TaskConfigData> getAllTaskConfigData()
		{
			return GetDatabase<TaskConfigDatabase>().FindAll(null);
		}
		public TurnTableConfigData getTurnTableConfigData(int nId, bool bEmptyLog = true)
		{
			TurnTableConfigData data = GetDatabase<TurnTableConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("TurnTableConfig Is Null! ID:" + nId);
			return data;
		}
		public List<TurnTableConfigData> getAllTurnTableConfigData()
		{
			return GetDatabase<TurnTableConfigDatabase>().FindAll(null);
		}
		public UnitConfigData getUnitConfigData(int nId, bool bEmptyLog = true)
		{
			UnitConfigData data = GetDatabase<UnitConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("UnitConfig Is Null! ID:" + nId);
			return data;
		}
		public List<UnitConfigData> getAllUnitConfigData()
		{
			return GetDatabase<UnitConfigDatabase>().FindAll(null);
		}
		public WorkerConfigData getWorkerConfigData(int nId, bool bEmptyLog = true)
		{
			WorkerConfigData data = GetDatabase<WorkerConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("WorkerConfig Is Null! ID:" + nId);
			return data;
		}
		public List<WorkerConfigData> getAllWorkerConfigData()
		{
			return GetDatabase<WorkerConfigDatabase>().FindAll(null);
		}
		public WorkerLvlConfigData getWorkerLvlConfigData(int nId, bool bEmptyLog = true)
		{
			WorkerLvlConfigData data = GetDatabase<WorkerLvlConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("WorkerLvlConfig Is Null! ID:" + nId);
			return data;
		}
		public List<WorkerLvlConfigData> getAllWorkerLvlConfigData()
		{
			return GetDatabase<WorkerLvlConfigDatabase>().FindAll(null);
		}
		/// <summary>
		/// Last table in the registration list. Adding a table takes a database class, a
		/// RegisterDataType call in the constructor, and a getter pair like this one.
		/// </summary>
		public WorkerPropertyConfigData getWorkerPropertyConfigData(int nId, bool bEmptyLog = true)
		{
			WorkerPropertyConfigData data = GetDatabase<WorkerPropertyConfigDatabase>().GetDataByKey(nId);
			if(bEmptyLog && data == null && nId != int.MaxValue)
				Debuger.Log("WorkerPropertyConfig Is Null! ID:" + nId);
			return data;
		}
		public List<WorkerPropertyConfigData> getAllWorkerPropertyConfigData()
		{
			return GetDatabase<WorkerPropertyConfigDatabase>().FindAll(null);
		}

		/// <summary>
		/// Lazily fetches the global table and caches its single row in mGlobalData. With zero rows
		/// or more than one, it logs an error and returns null without caching, so each later
		/// access repeats the check. A table with two rows yields null on every call.
		/// </summary>
		public static GlobalConfigData GlobalData
		{
			get
			{
				if (mGlobalData == null)
				{
					// Goes through the singleton instance because this property is static and has
					// no instance of its own.
					List<GlobalConfigData> allData = Singleton<ConfigDataMgr>.Ins.getAllGlobalConfigData();
					if (allData.Count != 1)
					{
						Debuger.LogError("GlobalConfigDatabase is not 1 line");
						return null;
					}
					// Caching happens only on success. The cached row object is shared, so any
					// change to its fields is seen by every caller.
					mGlobalData = allData[0];
				}
				return mGlobalData;
			}
		}
	}

}
