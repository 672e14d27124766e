/*
 * Runs actions on Unity's main thread. PostTask appends them to a locked buffer, and the
 * scene-persistent dispatcher object drains and invokes them in Update. The object is created at
 * startup in play mode, and focus changes reach subscribers through a Subject.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UniRx;

/// <summary>
/// @brief 投递任务到主线程执行的工具类。\n
/// 可以将需要调用的函数包装为Action投递到主线程执行，请使用PostTask()方法投递。\n
/// 可以将进程焦点变化事件作为Observable使用，具体的功能由UniRx提供。\n
/// @note 本类只能在主线程使用。
/// </summary>
[DisallowMultipleComponent]
internal sealed class UnityDispatcher : MonoBehaviour
{
    /// 进程投递的任务缓存列表，使用线程锁访问。
    static List<Action> postTasks = new List<Action>();
    /// 从任务缓存列表读取的任务列表，在当前线程Update()中执行。
    static List<Action> executing = new List<Action>();
    /// 进程是否获得或失去焦点的回调事件。
    static readonly Subject<bool> onApplicationFocus = new Subject<bool>();

    static UnityDispatcher instance = null;

    /// <summary>
    /// 进程是否获得或失去焦点的回调事件。
    /// </summary>
    public static IObservable<bool> OnAppFocusChange => onApplicationFocus.Publish().RefCount();

    static UnityDispatcher Instance
    {
        get
        {
            CheckInstance();
            return instance;
        }
    }

    /// <summary>
    /// 投递任务到主线程执行。
    /// </summary>
    public static void PostTask(Action task)
    {
        lock (postTasks)
            postTasks.Add(task);
    }

    [RuntimeInitializeOnLoadMethod]
    static void CheckInstance()
    {
        // `!instance` is also true for a destroyed instance, and nothing is created outside play
        // mode.
        if (!instance && Application.isPlaying)
        {
            var go = new GameObject("UnityDispatcher", new Type[] { typeof(UnityDispatcher) });
            DontDestroyOnLoad(go);
            instance = go.GetComponent<UnityDispatcher>();
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void OnDestroy()
    {
        // Pending tasks are dropped, not run, when the dispatcher is destroyed.
        lock (postTasks)
            postTasks.Clear();
        executing.Clear();
        instance = null;
    }

    /// <summary>
    /// 进程焦点变化事件回调处理，并将焦点变化通知Observable。
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        onApplicationFocus.OnNext(focus);
    }

    void Update()
    {
        lock (postTasks)
        {
            // Tasks are moved out under the lock and run outside it, so a task can post more
            // without blocking. Those new tasks run on the next Update.
            if (postTasks.Count > 0)
            {
                for (int i = 0; i < postTasks.Count; i++)
                    executing.Add(postTasks[i]);
                postTasks.Clear();
            }
        }

        for (int i = 0; i < executing.Count; i++)
        {
            var task = executing[i];
            try
            {
                task.Invoke();
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the remaining tasks still run.
                Debug.LogError(ex.Message, this);
            }
        }
        executing.Clear();
    }
}
