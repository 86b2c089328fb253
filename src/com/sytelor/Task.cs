using System;
using System.Collections;

namespace com.sytelor
{
    /// <summary>
    /// 可暂停、可停止的协程任务，由 CoroutineManager 执行；DownloadManager 按 Priority 排队启动
    /// </summary>
    public class Task
    {
        private IEnumerator _coroutine;

        /// <summary>
        /// 优先级，数值大的先下载
        /// </summary>
        public int Priority { get; set; }

        public bool Running { get; private set; }

        public bool Paused { get; private set; }

        /// <summary>
        /// 任务结束（完成或被停止）时调用
        /// </summary>
        public event Action onFinished;

        public Task(IEnumerator coroutine, bool autoStart = true)
        {
            _coroutine = coroutine;
            if (autoStart)
            {
                Start();
            }
        }

        /// <summary>
        /// 开始执行，已在执行时不重复开始
        /// </summary>
        public void Start()
        {
            if (Running)
            {
                return;
            }
            Running = true;
            CoroutineManager.Excute(_CallWrapper());
        }

        public void Stop()
        {
            Running = false;
        }

        public void Pause()
        {
            Paused = true;
        }

        public void Unpause()
        {
            Paused = false;
        }

        private IEnumerator _CallWrapper()
        {
            // 至少等到下一帧才结束，调用者在 Start 之后登记的状态不会被提前结束的任务打乱
            yield return null;
            while (Running)
            {
                if (Paused)
                {
                    yield return null;
                }
                else if (_coroutine != null && _coroutine.MoveNext())
                {
                    yield return _coroutine.Current;
                }
                else
                {
                    Running = false;
                }
            }

            if (onFinished != null)
            {
                onFinished();
            }
        }
    }
}
