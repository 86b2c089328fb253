using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// 线程工具：RunAsync 在线程池中执行耗时操作，QueueOnMainThread 把操作交回主线程的 Update 执行
    /// </summary>
    public class Loom : MonoBehaviour
    {
        private static Loom _current;

        private static readonly List<Action> _actions = new List<Action>();

        private readonly List<Action> _currentActions = new List<Action>();

        /// <summary>
        /// 首次使用时在主线程创建
        /// </summary>
        public static void Initialize()
        {
            if (_current == null)
            {
                GameObject go = new GameObject("Loom");
                DontDestroyOnLoad(go);
                _current = go.AddComponent<Loom>();
            }
        }

        public static void RunAsync(Action action)
        {
            Initialize();
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            });
        }

        public static void QueueOnMainThread(Action action)
        {
            lock (_actions)
            {
                _actions.Add(action);
            }
        }

        private void Update()
        {
            lock (_actions)
            {
                _currentActions.Clear();
                _currentActions.AddRange(_actions);
                _actions.Clear();
            }
            foreach (Action action in _currentActions)
            {
                action();
            }
        }

        private void OnDestroy()
        {
            if (_current == this)
            {
                _current = null;
            }
        }
    }
}
