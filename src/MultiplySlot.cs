/*
 * Lays out one multiplier bar and reports its value while a collider stays in its trigger. Init
 * sizes the bar and trigger from ratio times 5 and places the background using the configured
 * Match3DMultiply widths. OnTriggerStay2D publishes the value on every physics step of contact.
 */
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 倍数值预制体
/// </summary>
public class MultiplySlot : MonoBehaviour {
	//组件
	public RectTransform	rect;
	public Image			img_bg;
	public Text				txt_value;
	public BoxCollider2D	bc2D;
	//数据
	int index;
	int value;

	/// <summary>
	/// 倍数槽初始化
	/// </summary>
	/// <param name="value">当前槽位倍数值</param>
	/// <param name="index">当前槽在所有槽中的index</param>
	/// <param name="ratio">宽度与倍数值的换算比例</param>
	public void Init(int value, int index,int ratio) {

		int nWidth = ratio * 5;
		this.index = index;
		this.value = value;

		float posX = GetPosX();
		//槽设置
		rect.sizeDelta = new Vector2(nWidth, 80);
		img_bg.transform.localPosition = new Vector3(posX, -31, 0);
		//触发器设置
		bc2D.size = new Vector2(nWidth, 10);
		//值设置
		txt_value.text = "x" + value;
	}

	float GetPosX() {
		float posX = 0;
		// Gives the middle slot in 1-based indexing: 5 entries give 3, and 4 entries give 2.
		int centerIndex = ConfigDataMgr.GlobalData.Match3DMultiply.Length / 2 + ConfigDataMgr.GlobalData.Match3DMultiply.Length % 2;

		if (index < centerIndex) {
			for (int i = index; i <= centerIndex; i++) {
				// Sums the widths from this slot to the centre, halving the two end slots, then
				// scales by 5. For example, widths of 10 with index 1 and centre 3 give -(5 + 10 +
				// 5) * 5 = -100.
				posX -= ConfigDataMgr.GlobalData.Match3DMultiply[i - 1][1] / (i == centerIndex || i==index ? 2f : 1f);
			}
		}else if(index > centerIndex) {
			for (int i = centerIndex; i <= index; i++) {
				posX += ConfigDataMgr.GlobalData.Match3DMultiply[i - 1][1] / (i == centerIndex || i == index ? 2f : 1f);
			}
		}
		else {
			posX = 0;
		}
		return posX * 5;
	}

	private void OnTriggerStay2D(Collider2D collision) {
		MsgMgr.Ins.Publish(GameMsg.Match3DResult, value);
	}
}
