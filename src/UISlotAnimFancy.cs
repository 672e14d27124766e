/*
 * Scroll-view cell whose look comes from an Animator state named scroll. The state is sampled at
 * the cell's scroll position with playback frozen, so the animation follows scrolling rather than
 * time.
 */
using UnityEngine;
using FancyScrollView;
using TMPro;

[RequireComponent(typeof(Animator))]
public class UISlotAnimFancy : FancyCell<UIItemDataFancy>
{
    Animator animator;
    float currentPosition = 0;
    
    void Awake()
    {
        animator = GetComponent<Animator>(); 
    }
	
    public override void Initialize()
    {
        base.Initialize();
    }
    
    public override void UpdateContent(UIItemDataFancy itemData)
    {
    }

    // GameObject が非アクティブになると Animator の状態がリセットされてします。
    // これを防ぐために現在位置を保持しておき、
    // GameObject がアクティブになった際に現在位置を再設定します。
    public override void UpdatePosition(float position)
    {
        currentPosition = position;

        if (animator.isActiveAndEnabled)
        {
            // Layer -1 with normalized time equal to position: a cell at position 0.5 shows the
            // middle of the clip.
            animator.Play(AnimatorHash.Scroll, -1, position);    
        }

        animator.speed = 0;
    }

    void OnEnable() => UpdatePosition(currentPosition);

    static class AnimatorHash
    {
        public static readonly int Scroll = Animator.StringToHash("scroll");
    }
}
