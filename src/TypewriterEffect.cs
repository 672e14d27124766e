/*
 * Reveals a Text component's existing string one character at a time: StartEffect captures and
 * clears the text, and Update adds a character whenever charsPerSecond seconds have passed.
 * StopEffect or the last character restores the full string.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class TypewriterEffect : MonoBehaviour
{
    /// <summary>
    /// Used as seconds per character: 0.2 gives about five characters per second, so "abc" finishes
    /// after roughly 0.6 seconds.
    /// </summary>
    public float charsPerSecond = 0.2f;
    private string words;//存储文字
    private bool isActive = false;//是否开始效果的标志位
    private float timer;
    private Text myText;
    int currentPos = 0;

    private void Update()
    {
        OnStartWriter();
    }

    public void StartEffect()
    {
        timer = 0;
        currentPos = 0;
        isActive = true;
        myText = GetComponent<Text>();
        words = myText.text;
        myText.text = "";
    }

    //停止打字效果 直接显示结果
    public void StopEffect()
    {
        if (isActive)
        {
            timer = 0;
            isActive = false;
            myText.text = words;
        }
    }

    private void OnStartWriter()
    {
        if (isActive)
        {
            //用计时器实现
            timer += Time.deltaTime * 1;
            if (timer >= this.charsPerSecond)
            {
                // Resetting to zero rather than subtracting drops any leftover frame time, so the
                // reveal runs slightly slower than the nominal rate.
                timer = 0;
                currentPos++;
                myText.text = words.Substring(0, Mathf.Min(currentPos, words.Length));
                if (currentPos >= words.Length) //表示写完了，重置数据
                {
                    //写完以后重置信息
                    OnFinish();
                }
            }
        }
    }

    private void OnFinish()
    {
        isActive = false;
        timer = 0;
        currentPos = 0;
        myText.text = words;
    }
}
