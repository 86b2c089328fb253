/*
 * Schedules download tasks. Download queues a task in a priority-ordered waiting list, and each
 * Update starts waiting tasks until DownloadThreadsCount are running. A started task stays in the
 * waiting list as well as the processing list until its onFinished handler removes it from both
 * and unloads unused assets. Pause and Unpause forward to running tasks and stop or resume new
 * starts, while StopAndClean stops running tasks and drops everything queued. Both lists are
 * static, so every instance shares them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace com.sytelor {
    public class DownloadManager : Singleton<DownloadManager> {
        private static List<Task> _processingTask = new List<Task>();
        private static List<Task> _waitingTask = new List<Task>();

        [SerializeField]
        private int _downloadThreadsCount = 6;

        private bool _isPaused;

        public List<Task> WaitingTask {
            get {
                return _waitingTask;
            }
        }

        public List<Task> ProcessingTask {
            get {
                return _processingTask;
            }
        }

        public bool IsPaused {
            get {
                return _isPaused;
            }
            private set {
                _isPaused = value;
            }
        }

        public int DownloadThreadsCount {
            get {
                return _downloadThreadsCount;
            }
            set {
                _downloadThreadsCount = value;
            }
        }

        private void Update() {
            if(IsPaused)
                return;

            int index = 0;
            // The scan starts at the front, so higher-priority tasks start first. Running tasks
            // still sit in WaitingTask, which is why the Contains check skips them.
            while(ProcessingTask.Count < DownloadThreadsCount && index < WaitingTask.Count) {
                Task currentTask = WaitingTask[index];
                index++;
                if(ProcessingTask.Contains(currentTask))
                    continue;

                currentTask.onFinished += delegate {                
                    WaitingTask.Remove(currentTask);
                    ProcessingTask.Remove(currentTask);
                    Resources.UnloadUnusedAssets();
                };

                currentTask.Start();
                ProcessingTask.Add(currentTask);
            }
        }

        public void Pause() {
            foreach(Task task in ProcessingTask) {
                task.Pause();
            }

            IsPaused = true;
        }

        public void Unpause() {
            foreach(Task task in ProcessingTask) {
                task.Unpause();
            }

            IsPaused = false;
        }

        public void StopAndClean() {
            foreach(Task task in ProcessingTask) {
                task.Stop();
            }

            WaitingTask.Clear();
            ProcessingTask.Clear();
        }

        public void Download(Task task) {
            if((_IsDownloading(task)))
                return;

            _AddTaskToWaitingList(task);
        }

        private bool _IsInWaitingList(Task task) {
            foreach(Task value in WaitingTask) {
                if(value == task) {
                    return true;
                }
            }

            return false;
        }

        private void _AddTaskToWaitingList(Task task) {
            if(_IsInWaitingList(task)) {
                return;
            }
            // Finds the first task with strictly lower priority and inserts before it, keeping the
            // list in descending priority with equal priorities in arrival order. For example,
            // priorities [5, 3, 1] plus a new 3 give index 2 and [5, 3, 3, 1]. If no task is
            // lower, the new one goes to the end.
            int index = WaitingTask.FindIndex(x => x.Priority < task.Priority);
            index = index == -1 ? WaitingTask.Count : index;
            WaitingTask.Insert(index, task);
        }

        private bool _IsDownloading(Task task) {
            foreach(Task value in WaitingTask) {
                if(value == task) {
                    return true;
                }
            }

            return ProcessingTask.Contains(task);
        }
    }
}
