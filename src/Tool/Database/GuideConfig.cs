/*
 * Plain data class for guide steps with public fields only; its string and array fields are null
 * until something assigns them.
 */
namespace Tool.Database
{public class GuideConfigData
	{
		public int ID;
		public int nextGuideID;
		public int needMask;
		public int leftRightMask;
		public int needTxt;
		public float[]	txtPos;
		public string strIndex;
		public int anyClick2Continue;
		public string[]	guideObjPath;
		public float[]	guideObjPos;
		public float[]	moveFingerPos;
		public float timerToNext;
		public int cantClickToNext;
		public string marks;
		public string eventName;
	}
}
