/*
 * Holds global tuning values as plain public fields with no behaviour; until assigned, numbers are
 * 0 and arrays are null.
 */
namespace Tool.Database
{public class GlobalConfigData
	{
		public int adCommonCD;
		public int turnTableLimit;
		public int customerPatrolTime;
		public int jobRefreshHour;
		public int[]	jobRefreshTime;
		public int jobRefreshCost;
		public int[]	techniciandialogIDs_idle;
		public int[]	techniciandialogIDs_working;
		public int lostAndFoundInterval;
		public int lostAndFoundMax;
		public int lostAndFoundMin;
		public int LostAndFoundCD;
		public float[]	deviceBrokenParam;
		public int[]	QueueID;
		public int[]	pleadAdsReward;
		public int moodLimit;
		public int dimissionProbability;
		public int stayValue;
		public int[]	workerMoodMinus;
		public int[]	workerMoodAdd;
		public int glassHeart;
		/// <summary>
		/// Match3DReward and Match3DMultiply are jagged arrays, so each inner row may have its own
		/// length.
		/// </summary>
		public int[][]	Match3DReward;
		public int[][]	Match3DMultiply;
		public int gameTime;
		public float comboLastTime;
		public float releaseForceProp;
		public float followMovePropXZ;
		public float followMovePropY;
		public int[]	addBase;
		public int[]	gameTipTimes;
		public int[]	frozenTimes;
		public int[]	ItemPairCount;
		public int ItemLineCount;
		public int ItemRowCount;
		public float ItemDeltaX;
		public float ItemDeltaZ;
		public float posRandom;
		public int sweepupBase;
	}
}
