/*
 * Data holder of an ID and four int arrays; the arrays start null.
 */
namespace Tool.Database
{public class LostMatchingConfigData
	{
		public int ID;
		public int[]	privateSucceed;
		public int[]	privateFail;
		public int[]	returnSucceed;
		public int[]	returnFail;
	}
}
